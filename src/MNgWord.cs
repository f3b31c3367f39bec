/*
 * Holds one NG word row: an id and the word itself as a string, read from the id and value keys by
 * SetParam.
 */
using UnityEngine;
using System.Collections.Generic;

public class MNgWord {

	public int id;
	public string value;

	public MNgWord() { }
	public MNgWord(string json) {
		Dictionary<string, object> jsonDic = JSONParser.GetDictJSON(json);
		SetParam(jsonDic);
	}
	public MNgWord(Dictionary<string, object> jsonDic) {
		SetParam(jsonDic);
	}

	private void SetParam(Dictionary<string, object> jsonDic) {
		id = JSONParser.GetDictValInt(jsonDic, "id");
		value = JSONParser.GetDictValString(jsonDic, "value");
	}
}
