/*
 * Holds one per-level status row keyed by rarity and level, giving the money needed for the next
 * level, an accessory count and the skill level at that step; both parsing constructors defer to
 * SetParam.
 */
using UnityEngine;
using System.Collections.Generic;

public class MCharaStatus {
	public int	id;					// ID
	public int	m_rare_id;			// レア度ID
	public int	level;				// 云レベル
	public int	req_money;			// 次のレベルまでの金額
	/// <summary>
	/// Read from the max_accessories key in the same way as the other integer fields.
	/// </summary>
	public int	max_accessories;
	public int	skill_lv;			// スキルレベル

	public MCharaStatus() { }
	public MCharaStatus(string json) {
		Dictionary<string, object> jsonDic = JSONParser.GetDictJSON(json);
		SetParam(jsonDic);
	}
	public MCharaStatus(Dictionary<string, object> jsonDic) {
		SetParam(jsonDic);
	}

	private void SetParam(Dictionary<string, object> jsonDic) {
		id = JSONParser.GetDictValInt(jsonDic, "id");
		m_rare_id = JSONParser.GetDictValInt(jsonDic, "m_rare_id");
		level = JSONParser.GetDictValInt(jsonDic, "level");
		req_money = JSONParser.GetDictValInt(jsonDic, "req_money");
		max_accessories = JSONParser.GetDictValInt(jsonDic, "max_accessories");
		skill_lv = JSONParser.GetDictValInt(jsonDic, "skill_lv");
	}
}
