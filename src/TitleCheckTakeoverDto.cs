/*
 * Parses the takeover-check reply. tUser is built only if the user key exists, regardless of
 * errorCode.
 */
using UnityEngine;
using System.Collections.Generic;

public class TitleCheckTakeoverDto : CommonResultDto {

	public TUser tUser;
	
	public TitleCheckTakeoverDto( string json ) {
		Dictionary<string,object> dict = JSONParser.GetDictJSON( json );
		SetCommonResult( json );

		if( dict.ContainsKey (Define.RESULT_KEY_T_USER) ) {
			tUser = new TUser( JSONParser.GetDictValDic(dict,Define.RESULT_KEY_T_USER) );
		}
	}
}
