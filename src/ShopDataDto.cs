/*
 * Parses the shop master list without consulting errorCode. A null from GetDictList leaves the
 * empty initializer in place.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopDataDto : CommonResultDto {

	public List<MShop> mShopList = new List<MShop>();

	public ShopDataDto( string json ) {
		Dictionary<string,object> dict = JSONParser.GetDictJSON( json );
		SetCommonResult( json );

		if( JSONParser.GetDictList<MShop>(dict, Define.RESULT_KEY_M_SHOP) != null ) {
			mShopList = JSONParser.GetDictList<MShop>(dict, Define.RESULT_KEY_M_SHOP );
		}
	}
}
