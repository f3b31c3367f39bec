/*
 * Holds one record read from JSON through SetParam, with keys equal to field names.
 */
using System.Collections.Generic;

public class MReward {
	public int id;
	/// <summary>
	/// kind is a string here, unlike the int kind in MRewardPresent.
	/// </summary>
	public string kind;
	public string title;
	public string detail;
	
	public MReward () {}
	public MReward (string json) {
		Dictionary<string, object> jsonDic = JSONParser.GetDictJSON(json);
		SetParam (jsonDic);
	}
	public MReward (Dictionary<string, object> jsonDic) {
		SetParam (jsonDic);
	}
	private void SetParam (Dictionary<string, object> jsonDic){
		this.id = JSONParser.GetDictValInt (jsonDic, "id");
		this.kind = JSONParser.GetDictValString(jsonDic,"kind");
		this.title = JSONParser.GetDictValString(jsonDic,"title");
		this.detail = JSONParser.GetDictValString(jsonDic,"detail");

	}
}
