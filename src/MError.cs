/*
 * Holds one error master row pairing a numeric error code with its description text; id and code
 * are separate fields, so lookups by code must match code rather than id.
 */
using UnityEngine;
using System.Collections.Generic;

public class MError {

	public int id;				// ID
	public int code;			// エラーコード       
	public string detail;       // 説明

	public MError() { }
	public MError(string json) {
		Dictionary<string, object> jsonDic = JSONParser.GetDictJSON(json);
		SetParam(jsonDic);
	}
	public MError(Dictionary<string, object> jsonDic) {
		SetParam(jsonDic);
	}

	private void SetParam(Dictionary<string, object> jsonDic) {
		id = JSONParser.GetDictValInt(jsonDic, "id");
		code = JSONParser.GetDictValInt(jsonDic, "code");
		detail = JSONParser.GetDictValString(jsonDic, "detail");
	}
}
