/*
 * Holds one banner master record: a title, an image address, target scene, parts and parameter
 * strings, and start and end dates.
 */
using UnityEngine;
using System.Collections.Generic;

public class MBanner {
	public int	id;			// ID
	public string title;		// タイトル
	public string scene;		// シーン名
	public string parts;		// パーツ名
	public string param;		// パラメーター
	public string img;		// 画像URL
	public string start_date;		// 開始日
	public string end_date;		// 終了日

	public MBanner() { }
	public MBanner(string json) {
		Dictionary<string, object> jsonDic = JSONParser.GetDictJSON(json);
		SetParam(jsonDic);
	}
	public MBanner(Dictionary<string, object> jsonDic) {
		SetParam(jsonDic);
	}

	/// <summary>
	/// Every field except id is read as a string, so the dates are neither parsed nor compared here
	/// and callers must interpret start_date and end_date themselves.
	/// </summary>
	private void SetParam(Dictionary<string, object> jsonDic) {
		id = JSONParser.GetDictValInt(jsonDic, "id");
		title = JSONParser.GetDictValString(jsonDic, "title");
		scene = JSONParser.GetDictValString(jsonDic, "scene");
		parts = JSONParser.GetDictValString(jsonDic, "parts");
		param = JSONParser.GetDictValString(jsonDic, "param");
		img = JSONParser.GetDictValString(jsonDic, "img");
		start_date = JSONParser.GetDictValString(jsonDic, "start_date");
		end_date = JSONParser.GetDictValString(jsonDic, "end_date");
	}
}
