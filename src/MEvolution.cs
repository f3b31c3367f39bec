/*
 * Holds one evolution row: the source character's master id, the resulting id and a help-text
 * group number, all read as integers by SetParam.
 */
using UnityEngine;
using System.Collections.Generic;

public class MEvolution {

	public int id;					// ID
	public int m_chara_id;				// 進化元のキャラのmaster_id
	public int evolution_id;			// 素材毎の進化先
	/// <summary>
	/// The field and its JSON key share this exact spelling, so renaming one without the other
	/// stops this value from being read.
	/// </summary>
	public int m_recipient_gourp;			// このキャラに進化しますよ云々ヘルプの説明グループ

	public MEvolution() { }
	public MEvolution(string json) {
		Dictionary<string, object> jsonDic = JSONParser.GetDictJSON(json);
		SetParam(jsonDic);
	}
	public MEvolution(Dictionary<string, object> jsonDic) {
		SetParam(jsonDic);
	}

	private void SetParam(Dictionary<string, object> jsonDic) {
		id = JSONParser.GetDictValInt(jsonDic, "id");
		m_chara_id = JSONParser.GetDictValInt(jsonDic, "m_chara_id");
		evolution_id = JSONParser.GetDictValInt(jsonDic, "evolution_id");
		m_recipient_gourp = JSONParser.GetDictValInt(jsonDic, "m_recipient_gourp");
	}
}
