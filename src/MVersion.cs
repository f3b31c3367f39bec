/*
 * Holds one record, built from explicit values or from JSON through SetParam, with keys equal to
 * field names.
 */
using System.Collections.Generic;

public class MVersion {
	public int id;
	/// <summary>
	/// ver and both dates are kept as the raw strings given; nothing here parses or compares them.
	/// </summary>
	public string ver;
	public string title;
	public string start_date;
	public string end_date;

	public MVersion () {}
	public MVersion (int id, string ver, string title, string start_date, string end_date) {
		this.id = id;
		this.ver = ver;
		this.title = title;
		this.start_date = start_date;
		this.end_date = end_date;
	}
	public MVersion (string json) {
		Dictionary<string, object> jsonDic = JSONParser.GetDictJSON(json);
		SetParam (jsonDic);
	}
	public MVersion (Dictionary<string, object> jsonDic) {
		SetParam (jsonDic);
	}
	private void SetParam (Dictionary<string, object> jsonDic){
		this.id = JSONParser.GetDictValInt (jsonDic, "id");
		this.ver = JSONParser.GetDictValString(jsonDic,"ver");
		this.title = JSONParser.GetDictValString(jsonDic,"title");
		this.start_date = JSONParser.GetDictValString(jsonDic,"start_date");
		this.end_date = JSONParser.GetDictValString(jsonDic,"end_date");
		
	}
}
