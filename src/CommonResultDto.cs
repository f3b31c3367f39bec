/*
 * SetCommonResult is called by the subclass constructors before their own fields are read. It
 * parses the JSON itself to fill errorCode, app_ver and now_time, then applies three checks in
 * order.
 */
using UnityEngine;
using System.Collections.Generic;

public class CommonResultDto {

	public int errorCode;
	public string app_ver;
	public string now_time;
	public bool is_app_update;
	public bool is_contents_update;

	public CommonResultDto() {
	}

	public void SetCommonResult( string json ) {
		Dictionary<string,object> dict = JSONParser.GetDictJSON( json );
		errorCode = JSONParser.GetDictValInt( dict, Define.RESULT_KEY_ERROR_CODE );
		app_ver = JSONParser.GetDictValString( dict, Define.RESULT_KEY_APP_VER );
		now_time = JSONParser.GetDictValString( dict, Define.RESULT_KEY_NOW_TIME );

		// Later checks overwrite earlier ones: the time check sets 900005, the contents flag
		// 900006 and the app flag 900003. With all three true, errorCode ends as 900003.
		if( TimeUtil.UpdateNowDate( now_time ) ) {
			errorCode = 900005;
		}

		// The flag has to be a present boolean, or this unboxing cast throws.
		is_contents_update = (bool)JSONParser.GetDictValObject( dict, Define.RESULT_KEY_IS_CONTENTS_UPDATE );
		if( is_contents_update ) {
			errorCode = 900006;
		}

		is_app_update = (bool)JSONParser.GetDictValObject( dict, Define.RESULT_KEY_IS_APP_UPDATE );
		if( is_app_update ) {
			errorCode = 900003;
		}
	}
}
