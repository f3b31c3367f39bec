/*
 * Parses a purchase-check reply. tRecipt is created only when its sub-dictionary is non-null and
 * stays null otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopCheckBuyDto : CommonResultDto {

	public TRecipt tRecipt;

	public ShopCheckBuyDto( string json ) {
		Dictionary<string,object> dict = JSONParser.GetDictJSON( json );
		SetCommonResult( json );

		if( JSONParser.GetDictValDic(dict,Define.RESULT_KEY_T_RECIPT) != null ) {
			tRecipt = new TRecipt (JSONParser.GetDictValDic (dict, Define.RESULT_KEY_T_RECIPT));
		}
	}
}
