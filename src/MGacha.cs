/*
 * Holds one gacha master row: its kind, title and text, the item type and count spent per draw,
 * the round count, the rescue-coin award, a pickup id string and a start and end date. SetParam
 * reads the text and date fields as raw strings without parsing them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// MGachaクラス
/// </summary>
public class MGacha {
	public int	id;				// ID
	public int kind;			// 種類	1:狩り専用	2:チュートリアル用無料	3:ガチャで此処のみ選択	4:ガチャで通常
	public string title;		// ガチャタイトル
	public string detail;		// 説明文
	public int	spend_type;		// アイテム種類
	public int	spend_num;		// アイテム消費数(無料なら0)
	public int	round;			// ラウンド数
	public int	get_rare_coin;	// 救済コイン獲得数
	/// <summary>
	/// Kept as one unsplit string; callers must split it into ids themselves.
	/// </summary>
	public string pickup_ids;	// ピックアップID
	public string start_date;	// 開始日
	public string end_date;		// 終了日

	public MGacha() { }
	public MGacha(string json) {
		Dictionary<string, object> jsonDic = JSONParser.GetDictJSON(json);
		SetParam(jsonDic);
	}
	public MGacha(Dictionary<string, object> jsonDic) {
		SetParam(jsonDic);
	}

	private void SetParam(Dictionary<string, object> jsonDic) {
		id = JSONParser.GetDictValInt(jsonDic, "id");
		kind = JSONParser.GetDictValInt(jsonDic, "kind");
		title = JSONParser.GetDictValString(jsonDic, "title");
		detail = JSONParser.GetDictValString(jsonDic, "detail");
		spend_type = JSONParser.GetDictValInt(jsonDic, "spend_type");
		spend_num = JSONParser.GetDictValInt(jsonDic, "spend_num");
		round = JSONParser.GetDictValInt(jsonDic, "round");
		get_rare_coin = JSONParser.GetDictValInt(jsonDic, "get_rare_coin");
		pickup_ids = JSONParser.GetDictValString(jsonDic, "pickup_ids");
		start_date = JSONParser.GetDictValString(jsonDic, "start_date");
		end_date = JSONParser.GetDictValString(jsonDic, "end_date");
	}
}
