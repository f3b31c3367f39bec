/*
 * Holds one record read from JSON through SetParam, with keys equal to field names.
 */
using System.Collections.Generic;

public class MStage {
	public int id;
	public int kind;
	public int value;
	public string title;
	
	public MStage () {}
	public MStage (string json) {
		Dictionary<string, object> jsonDic = JSONParser.GetDictJSON(json);
		SetParam (jsonDic);
	}
	public MStage (Dictionary<string, object> jsonDic) {
		SetParam (jsonDic);
	}
	private void SetParam (Dictionary<string, object> jsonDic){
		this.id = JSONParser.GetDictValInt (jsonDic, "id");
		this.kind = JSONParser.GetDictValInt (jsonDic, "kind");
		this.value = JSONParser.GetDictValInt (jsonDic, "value");
		this.title = JSONParser.GetDictValString(jsonDic,"title");

	}
}
