/*
 * Parses the gacha catalogue reply into three master lists: gacha, gacha data and rare-coin shop
 * entries. They are read straight after the common header without checking errorCode.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaDataDto : CommonResultDto {

	public List<MGacha> mGachaList = new List<MGacha>();
	public List<MGachaData> mGachaDataList = new List<MGachaData>();
	public List<MRareCoinShop> mRareCoinShopList = new List<MRareCoinShop>();

	public GachaDataDto( string json ) {
		Dictionary<string,object> dict = JSONParser.GetDictJSON( json );
		SetCommonResult( json );

		// These reads are unguarded, so a null from GetDictList replaces the empty initializer.
		mGachaList = JSONParser.GetDictList<MGacha>(dict,Define.RESULT_KEY_M_GACHA );
		mGachaDataList = JSONParser.GetDictList<MGachaData>(dict,Define.RESULT_KEY_M_GACHA_DATA );
		mRareCoinShopList = JSONParser.GetDictList<MRareCoinShop>(dict,Define.RESULT_KEY_M_RARE_COIN_SHOP );
	}
}
