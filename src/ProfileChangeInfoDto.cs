/*
 * Parses the profile-change reply. tUser is built only when the user key exists in the dictionary,
 * whatever errorCode holds.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProfileChangeInfoDto : CommonResultDto {

	public TUser tUser;

	public ProfileChangeInfoDto( string json ) {
		Dictionary<string,object> dict = JSONParser.GetDictJSON( json );
		SetCommonResult( json );

		if (dict.ContainsKey (Define.RESULT_KEY_T_USER)) {
			tUser = new TUser (JSONParser.GetDictValDic (dict, Define.RESULT_KEY_T_USER));
		}
	}
}
