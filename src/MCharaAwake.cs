/*
 * Holds one awakening master row that links a rarity and an awakening count to the level cap for
 * that step, parsed from JSON through SetParam.
 */
using UnityEngine;
using System.Collections.Generic;

public class MCharaAwake {
	public int	id;				// ID
	public int	m_rare_id;		// レア度ID
	public int	awake_num;		// 覚醒数
	public int	max_lv;			// 最大レベル	存在しない時は99

	public MCharaAwake() { }
	public MCharaAwake(string json) {
		Dictionary<string, object> jsonDic = JSONParser.GetDictJSON(json);
		SetParam(jsonDic);
	}
	public MCharaAwake(Dictionary<string, object> jsonDic) {
		SetParam(jsonDic);
	}

	/// <summary>
	/// All four fields are integers read directly, with no default applied in this class.
	/// </summary>
	private void SetParam(Dictionary<string, object> jsonDic) {
		id = JSONParser.GetDictValInt(jsonDic, "id");
		m_rare_id = JSONParser.GetDictValInt(jsonDic, "m_rare_id");
		awake_num = JSONParser.GetDictValInt(jsonDic, "awake_num");
		max_lv = JSONParser.GetDictValInt(jsonDic, "max_lv");
	}
}
