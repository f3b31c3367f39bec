/*
 * Reads the terminal id and name from the registration reply after the common header.
 */
using UnityEngine;
using System.Collections.Generic;

public class TitleRegistUserDto : CommonResultDto {

	public string tTerminalId;
	public string name;

	public TitleRegistUserDto( string json ) {
		Dictionary<string,object> dict = JSONParser.GetDictJSON(json);

		// If the dictionary is null, the raw JSON is logged and SetCommonResult is skipped. That
		// leaves errorCode 0 and both strings null.
		if( dict == null ) {
			Debug.LogError("TitleRegistUserDto Err!!" + json);
			return;
		}
		SetCommonResult( json );

		tTerminalId = JSONParser.GetDictValString(dict,Define.RESULT_KEY_TERMINAL_ID);
		name = JSONParser.GetDictValString(dict,Define.RESULT_KEY_NAME);
	}
}
