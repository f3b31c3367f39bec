/*
 * Holds one record read from JSON through SetParam, with keys equal to field names.
 */
using System.Collections.Generic;

public class MRewardPresent {
	public int id;
	/// <summary>
	/// This record carries a string m_reward_kind and a separate int kind; both are read
	/// independently under their own keys.
	/// </summary>
	public string m_reward_kind;
	public int count;
	public string detail;
	public int kind;
	public int item_id;
	public int num;
	
	public MRewardPresent () {}
	public MRewardPresent (string json) {
		Dictionary<string, object> jsonDic = JSONParser.GetDictJSON(json);
		SetParam (jsonDic);
	}
	public MRewardPresent (Dictionary<string, object> jsonDic) {
		SetParam (jsonDic);
	}
	private void SetParam (Dictionary<string, object> jsonDic){
		this.id = JSONParser.GetDictValInt (jsonDic, "id");
		this.m_reward_kind = JSONParser.GetDictValString(jsonDic,"m_reward_kind");
		this.count = JSONParser.GetDictValInt (jsonDic, "count");
		this.detail = JSONParser.GetDictValString(jsonDic,"detail");
		this.kind = JSONParser.GetDictValInt (jsonDic, "kind");
		this.item_id = JSONParser.GetDictValInt (jsonDic, "item_id");
		this.num = JSONParser.GetDictValInt (jsonDic, "num");

	}
}
