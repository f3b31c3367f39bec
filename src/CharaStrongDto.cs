/*
 * Parses a strengthen reply into the common header, the user and the character list.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharaStrongDto : CommonResultDto {

	public TUser tUser;
	public List<TChara> tCharaList = new List<TChara>();

	public CharaStrongDto( string json ) {
		Dictionary<string,object> dict = JSONParser.GetDictJSON( json );
		SetCommonResult( json );

		// tUser is built with no errorCode check, from whatever GetDictValDic returns for the user
		// key.
		tUser = new TUser(JSONParser.GetDictValDic(dict,Define.RESULT_KEY_T_USER) );
		tCharaList = JSONParser.GetDictList<TChara>( dict, Define.RESULT_KEY_T_CHARA );
	}
}
