/*
 * Parses the password-creation reply. tUser is set only if the user key is present, independent of
 * errorCode.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProfileMakePasswordDto : CommonResultDto {

	public TUser tUser;

	public ProfileMakePasswordDto( string json ) {
		Dictionary<string,object> dict = JSONParser.GetDictJSON( json );
		SetCommonResult( json );

		if (dict.ContainsKey (Define.RESULT_KEY_T_USER)) {
			tUser = new TUser (JSONParser.GetDictValDic (dict, Define.RESULT_KEY_T_USER));
		}
	}
}
