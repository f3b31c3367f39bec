/*
 * Parses the AP-recovery reply. tUser is read only when errorCode is 0 and stays null otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopRecoveryAPDto : CommonResultDto {

	public TUser tUser;

	public ShopRecoveryAPDto( string json ) {
		Dictionary<string,object> dict = JSONParser.GetDictJSON( json );
		SetCommonResult( json );

		if( errorCode == 0 ) {
			tUser = new TUser( JSONParser.GetDictValDic(dict,Define.RESULT_KEY_T_USER) );
		}
	}
}
