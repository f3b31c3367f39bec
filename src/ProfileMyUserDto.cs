/*
 * Parses the own-profile reply into the header and a TUser, built without checking errorCode or
 * whether the key is present.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProfileMyUserDto : CommonResultDto {

	public TUser tUser;

	public ProfileMyUserDto( string json ) {
		Dictionary<string,object> dict = JSONParser.GetDictJSON( json );
		SetCommonResult( json );

		tUser = new TUser( JSONParser.GetDictValDic(dict,Define.RESULT_KEY_T_USER) );
	}
}
