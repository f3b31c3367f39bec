/*
 * Holds one record read from JSON through SetParam, with keys equal to field names, such as
 * "rating".
 */
using System.Collections.Generic;

public class MWaitMessge {
	public int id;
	public int rating;
	public string title;
	public string detail;
	
	public MWaitMessge () {}
	public MWaitMessge (string json) {
		Dictionary<string, object> jsonDic = JSONParser.GetDictJSON(json);
		SetParam (jsonDic);
	}
	public MWaitMessge (Dictionary<string, object> jsonDic) {
		SetParam (jsonDic);
	}
	private void SetParam (Dictionary<string, object> jsonDic){
		this.id = JSONParser.GetDictValInt (jsonDic, "id");
		this.rating = JSONParser.GetDictValInt (jsonDic, "rating");
		this.title = JSONParser.GetDictValString(jsonDic,"title");
		this.detail = JSONParser.GetDictValString(jsonDic,"detail");

	}
}
