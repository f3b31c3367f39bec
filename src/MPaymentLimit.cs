/*
 * Holds one payment limit row with an id, a title and an integer limit read from the limit key; no
 * currency or period is stored with it.
 */
using UnityEngine;
using System.Collections.Generic;

public class MPaymentLimit {
	public int id;
	public string title;
	public int limit;

	public MPaymentLimit() { }
	public MPaymentLimit(string json) {
		Dictionary<string, object> jsonDic = JSONParser.GetDictJSON(json);
		SetParam(jsonDic);
	}
	public MPaymentLimit(Dictionary<string, object> jsonDic) {
		SetParam(jsonDic);
	}

	private void SetParam(Dictionary<string, object> jsonDic) {
		id = JSONParser.GetDictValInt(jsonDic, "id");
		title = JSONParser.GetDictValString(jsonDic, "title");
		limit = JSONParser.GetDictValInt(jsonDic, "limit");
	}
}
