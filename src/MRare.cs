/*
 * Holds one record read from JSON: the string constructor parses the text, and both parsing
 * constructors fill fields through SetParam with keys equal to field names. awake_add alone is
 * read as an unsigned 64-bit value.
 */
using System.Collections.Generic;

public class MRare {
	public int id;
	public string name;
	public int sell;
	public int max_awake;
	public ulong awake_add;
	
	public MRare () {}
	public MRare (string json) {
		Dictionary<string, object> jsonDic = JSONParser.GetDictJSON(json);
		SetParam (jsonDic);
	}
	public MRare (Dictionary<string, object> jsonDic) {
		SetParam (jsonDic);
	}
	private void SetParam (Dictionary<string, object> jsonDic){
		this.id = JSONParser.GetDictValInt (jsonDic, "id");
		this.name = JSONParser.GetDictValString(jsonDic,"name");
		this.sell = JSONParser.GetDictValInt (jsonDic, "sell");
		this.max_awake = JSONParser.GetDictValInt (jsonDic, "max_awake");
		this.awake_add = JSONParser.GetDictValUlong (jsonDic, "awake_add");

	}
}
