/*
 * Holds one item master row with an id, a numeric kind and a display name, filled by SetParam from
 * either a JSON string or a decoded dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class MItem {
	public int	id;			// ID
	public int	kind;		// 種類
	public string name;		// 名前

	public MItem() { }
	public MItem(string json) {
		Dictionary<string, object> jsonDic = JSONParser.GetDictJSON(json);
		SetParam(jsonDic);
	}
	public MItem(Dictionary<string, object> jsonDic) {
		SetParam(jsonDic);
	}

	private void SetParam(Dictionary<string, object> jsonDic) {
		id = JSONParser.GetDictValInt(jsonDic, "id");
		kind = JSONParser.GetDictValInt(jsonDic, "kind");
		name = JSONParser.GetDictValString(jsonDic, "name");
	}
}
