/*
 * Parses an equip reply into the common header and the accessories list, which is read without
 * checking errorCode.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharaEquipDto : CommonResultDto {

	public List<TAccessories> tAccessoriesList = new List<TAccessories>();

	public CharaEquipDto( string json ) {
		Dictionary<string,object> dict = JSONParser.GetDictJSON( json );
		SetCommonResult( json );

		tAccessoriesList = JSONParser.GetDictList<TAccessories>( dict, Define.RESULT_KEY_T_ACCESSORIES );
	}
}
