/*
 * Holds one record read from JSON through SetParam, with keys equal to field names.
 */
using System.Collections.Generic;

public class MShop {
	public int id;
	/// <summary>
	/// product_id is kept as a string, while id is a separate int read under its own key.
	/// </summary>
	public string product_id;
	public string name;
	public string detail;
	public int num;
	public int price;
	
	public MShop () {}
	public MShop (string json) {
		Dictionary<string, object> jsonDic = JSONParser.GetDictJSON(json);
		SetParam (jsonDic);
	}
	public MShop (Dictionary<string, object> jsonDic) {
		SetParam (jsonDic);
	}
	private void SetParam (Dictionary<string, object> jsonDic){
		this.id = JSONParser.GetDictValInt (jsonDic, "id");
		this.product_id = JSONParser.GetDictValString(jsonDic,"product_id");
		this.name = JSONParser.GetDictValString(jsonDic,"name");
		this.detail = JSONParser.GetDictValString(jsonDic,"detail");
		this.num = JSONParser.GetDictValInt (jsonDic, "num");
		this.price = JSONParser.GetDictValInt (jsonDic, "price");

	}
}
