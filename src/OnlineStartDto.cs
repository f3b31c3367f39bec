/*
 * Parses the online-start reply. The user is read only when errorCode is 0, so tUser stays null on
 * any error.
 */
using UnityEngine;
using System.Collections.Generic;

public class OnlineStartDto : CommonResultDto {

	public TUser tUser;

	public OnlineStartDto( string json ) {
		Dictionary<string,object> dict = JSONParser.GetDictJSON( json );
		SetCommonResult( json );

		if( errorCode == 0 ) {
			tUser = new TUser( JSONParser.GetDictValDic(dict,Define.RESULT_KEY_T_USER) );
		}
	}
}
