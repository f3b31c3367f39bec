/*
 * Parses a character-sell reply: the user and the character and accessories lists are filled only
 * when the common header leaves errorCode at 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharaSellDto : CommonResultDto {

	public TUser tUser;
	public List<TChara> tCharaList = new List<TChara>();
	public List<TAccessories> tAccessoriesList = new List<TAccessories>();

	public CharaSellDto( string json ) {
		Dictionary<string,object> dict = JSONParser.GetDictJSON( json );
		SetCommonResult( json );

		// Otherwise tUser remains null, so callers need to check errorCode before using it.
		if( errorCode == 0 ) {
			tUser = new TUser(JSONParser.GetDictValDic(dict,Define.RESULT_KEY_T_USER) );
			tCharaList = JSONParser.GetDictList<TChara>( dict, Define.RESULT_KEY_T_CHARA );
			tAccessoriesList = JSONParser.GetDictList<TAccessories>( dict, Define.RESULT_KEY_T_ACCESSORIES );
		}
	}
}
