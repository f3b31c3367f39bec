/*
 * Parses the ShopAddCharaNum reply. tUser is read only when errorCode is 0 and stays null
 * otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopAddCharaNumDto : CommonResultDto {

	public TUser tUser;

	public ShopAddCharaNumDto( string json ) {
		Dictionary<string,object> dict = JSONParser.GetDictJSON( json );
		SetCommonResult( json );

		if( errorCode == 0 ) {
			tUser = new TUser(JSONParser.GetDictValDic(dict,Define.RESULT_KEY_T_USER) );
		}
	}
}
