/*
 * Holds one record read from JSON, filled through SetParam by either parsing constructor, with
 * each key equal to its field name.
 */
using System.Collections.Generic;

public class MRareCoinShop {
	public int id;
	public int kind;
	public int item_id;
	public int num;
	public int req_coin;
	/// <summary>
	/// Both dates stay as the raw strings from JSON; nothing in this class parses or compares them.
	/// </summary>
	public string start_date;
	public string end_date;
	
	public MRareCoinShop () {}
	public MRareCoinShop (string json) {
		Dictionary<string, object> jsonDic = JSONParser.GetDictJSON(json);
		SetParam (jsonDic);
	}
	public MRareCoinShop (Dictionary<string, object> jsonDic) {
		SetParam (jsonDic);
	}
	private void SetParam (Dictionary<string, object> jsonDic){
		this.id = JSONParser.GetDictValInt (jsonDic, "id");
		this.kind = JSONParser.GetDictValInt (jsonDic, "kind");
		this.item_id = JSONParser.GetDictValInt (jsonDic, "item_id");
		this.num = JSONParser.GetDictValInt (jsonDic, "num");
		this.req_coin = JSONParser.GetDictValInt (jsonDic, "req_coin");
		this.start_date = JSONParser.GetDictValString(jsonDic,"start_date");
		this.end_date = JSONParser.GetDictValString(jsonDic,"end_date");

	}
}
