/*
 * Parses a matching-success reply describing the other player. Their user and character list are
 * read unconditionally, while their pet and accessories are optional.
 */
using UnityEngine;
using System.Collections.Generic;

public class MatchingSuccessDto : CommonResultDto {

	public List<TChara> otherTCharaList = new List<TChara>();
	public List<TAccessories> otherTAccessoriesList = new List<TAccessories>();
	public TUser otherTUser;
	public TPet otherTPet;

	public MatchingSuccessDto( string json ) {
		Dictionary<string,object> dict = JSONParser.GetDictJSON(json);
		SetCommonResult(json);

		otherTUser = new TUser(JSONParser.GetDictValDic(dict, Define.RESULT_KEY_OTHER_T_USER));
		otherTCharaList = JSONParser.GetDictList<TChara>(dict, Define.RESULT_KEY_OTHER_T_CHARA);

		// If the pet sub-dictionary is null, otherTPet is left null; the else branch only makes
		// that explicit.
		if( JSONParser.GetDictValDic(dict, Define.RESULT_KEY_OTHER_T_PET) != null ) {
			otherTPet = new TPet(JSONParser.GetDictValDic(dict, Define.RESULT_KEY_OTHER_T_PET));
		} else {
			otherTPet = null;
		}

		// The accessories value is a list, so presence is tested with GetDictValObject.
		if( JSONParser.GetDictValObject(dict, Define.RESULT_KEY_OTHER_T_ACCESSORIES) != null ) {
			// When the test fails, the initializer's empty list is kept.
			otherTAccessoriesList = JSONParser.GetDictList<TAccessories>( dict, Define.RESULT_KEY_OTHER_T_ACCESSORIES );
		}
	}
}
