/*
 * Parses a shop purchase reply. tUser is built only when the user key is present in the
 * dictionary, with no errorCode check.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopBuyDto : CommonResultDto {

	public TUser tUser;

	public ShopBuyDto( string json ) {
        Dictionary<string, object> dict = JSONParser.GetDictJSON(json);
        SetCommonResult(json);

		if (dict.ContainsKey (Define.RESULT_KEY_T_USER)) {
			tUser = new TUser (JSONParser.GetDictValDic (dict, Define.RESULT_KEY_T_USER));
		}
	}
}
