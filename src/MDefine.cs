/*
 * Holds one key/value definition row with an id; values stay strings, so callers convert them to
 * numbers or flags themselves.
 */
using UnityEngine;
using System.Collections.Generic;

public class MDefine {
	public int id;
	public string key;
	public string value;

	public MDefine() { }
	/// <summary>
	/// Lets code build an entry directly without going through JSON.
	/// </summary>
	public MDefine(int id, string key, string value) {
		this.id = id;
		this.key = key;
		this.value = value;
	}
	public MDefine(string json) {
		Dictionary<string, object> jsonDic = JSONParser.GetDictJSON(json);
		SetParam(jsonDic);
	}
	public MDefine(Dictionary<string, object> jsonDic) {
		SetParam(jsonDic);
	}

	private void SetParam(Dictionary<string, object> jsonDic) {
		id = JSONParser.GetDictValInt(jsonDic, "id");
		key = JSONParser.GetDictValString(jsonDic, "key");
		value = JSONParser.GetDictValString(jsonDic, "value");
	}
}
