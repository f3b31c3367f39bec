/*
 * Holds one record read from JSON through SetParam, with keys equal to field names.
 */
using System.Collections.Generic;

public class MUserStatus {
	public int id;
	public int level;
	/// <summary>
	/// exp is an int here, unlike the ulong exp in MQuest.
	/// </summary>
	public int exp;
	public int max_ap;
	public int max_friend;

	public MUserStatus () {}
	public MUserStatus (string json) {
		Dictionary<string, object> jsonDic = JSONParser.GetDictJSON(json);
		SetParam (jsonDic);
	}
	public MUserStatus (Dictionary<string, object> jsonDic) {
		SetParam (jsonDic);
	}
	private void SetParam (Dictionary<string, object> jsonDic){
		this.id = JSONParser.GetDictValInt (jsonDic, "id");
		this.level = JSONParser.GetDictValInt (jsonDic, "level");
		this.exp = JSONParser.GetDictValInt (jsonDic, "exp");
		this.max_ap = JSONParser.GetDictValInt (jsonDic, "max_ap");
		this.max_friend = JSONParser.GetDictValInt (jsonDic, "max_friend");		

	}
}
