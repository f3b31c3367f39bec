/*
 * Holds one gacha lineup row linking a gacha master id to a character master id with a probability
 * weight, parsed from JSON by SetParam.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// MGachaDataクラス
/// </summary>
public class MGachaData {
	public int	id;				// ID
	public int	m_gacha_id;		// ガチャマスターID
	public int	m_chara_id;		// キャラあマスターID
	/// <summary>
	/// The weight is stored as read; no normalisation across rows happens in this class.
	/// </summary>
	public int	probability;	// 出現確率（低い値の方が確率高い）

	public MGachaData() { }
	public MGachaData(string json) {
		Dictionary<string, object> jsonDic = JSONParser.GetDictJSON(json);
		SetParam(jsonDic);
	}
	public MGachaData(Dictionary<string, object> jsonDic) {
		SetParam(jsonDic);
	}

	private void SetParam(Dictionary<string, object> jsonDic) {
		id = JSONParser.GetDictValInt(jsonDic, "id");
		m_gacha_id = JSONParser.GetDictValInt(jsonDic, "m_gacha_id");
		m_chara_id = JSONParser.GetDictValInt(jsonDic, "m_chara_id");
		probability = JSONParser.GetDictValInt(jsonDic, "probability");
	}
}
