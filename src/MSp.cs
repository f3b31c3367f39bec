/*
 * Holds one record, built from explicit values or from JSON through SetParam, with keys equal to
 * field names.
 */
using System.Collections.Generic;

/// <summary>
/// This record has no id field; level is the first value read.
/// </summary>
public class MSp {
	public int level;
	public int need_cost;
	public int add_sp;
	public int max_sp;
	
	public MSp () {}
	public MSp (int level, int need_cost, int add_sp, int max_sp) {
		this.level = level;
		this.need_cost = need_cost;
		this.add_sp = add_sp;
		this.max_sp = max_sp;
	}
	public MSp (string json) {
		Dictionary<string, object> jsonDic = JSONParser.GetDictJSON(json);
		SetParam (jsonDic);
	}
	public MSp (Dictionary<string, object> jsonDic) {
		SetParam (jsonDic);
	}
	private void SetParam (Dictionary<string, object> jsonDic){
		this.level = JSONParser.GetDictValInt (jsonDic, "level");
		this.need_cost = JSONParser.GetDictValInt (jsonDic, "need_cost");
		this.add_sp = JSONParser.GetDictValInt (jsonDic, "add_sp");
		this.max_sp = JSONParser.GetDictValInt (jsonDic, "max_sp");
	}
}
