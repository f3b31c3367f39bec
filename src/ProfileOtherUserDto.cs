/*
 * Parses another user's profile reply into a TUser and one TChara, both built unconditionally.
 * Here the character key holds a single dictionary, not a list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProfileOtherUserDto : CommonResultDto {

	public TUser tUser;
	public TChara tChara;

	public ProfileOtherUserDto( string json ) {
		Dictionary<string,object> dict = JSONParser.GetDictJSON( json );
		SetCommonResult( json );

		tUser = new TUser(JSONParser.GetDictValDic(dict,Define.RESULT_KEY_T_USER));
		tChara = new TChara( JSONParser.GetDictValDic(dict, Define.RESULT_KEY_T_CHARA) );
	}
}
