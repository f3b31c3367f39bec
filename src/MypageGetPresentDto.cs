/*
 * Parses the reply to receiving presents. With errorCode 0 it reads the updated user and the owned
 * characters, pets, items and accessories. It also reads the present list and three awake lists
 * for characters, pets and accessories. Any nonzero code leaves tUser null and every list empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class MypageGetPresentDto : CommonResultDto {

	public TUser tUser;
	public List<TPresent> tPresentList = new List<TPresent>();
	public List<TChara> tCharaList = new List<TChara>();
	public List<TPet> tPetList = new List<TPet>();
	public List<TItem> tItemList = new List<TItem>();
	public List<TAccessories> tAccessoriesList = new List<TAccessories>();

	/// <summary>
	/// The awake lists are kept apart from the owned lists above and are filled only from their own
	/// keys.
	/// </summary>
	public List<TChara> awakeTCharaList = new List<TChara>();
	public List<TPet> awakeTPetList = new List<TPet>();
	public List<TAccessories> awakeTAccessoriesList = new List<TAccessories>();

	public MypageGetPresentDto( string json ) {
		Dictionary<string,object> dict = JSONParser.GetDictJSON( json );
		SetCommonResult( json );

		if( errorCode == 0 ) {
			tUser = new TUser(JSONParser.GetDictValDic(dict,Define.RESULT_KEY_T_USER) );
			// These four owned lists are assigned directly, so a null from GetDictList replaces
			// the empty initializer.
			tCharaList = JSONParser.GetDictList<TChara>( dict, Define.RESULT_KEY_T_CHARA );
			tPetList = JSONParser.GetDictList<TPet>( dict, Define.RESULT_KEY_T_PET );
			tItemList = JSONParser.GetDictList<TItem>( dict, Define.RESULT_KEY_T_ITEM );
			tAccessoriesList = JSONParser.GetDictList<TAccessories>( dict, Define.RESULT_KEY_T_ACCESSORIES );

			// プレゼント
			if (JSONParser.GetDictList<TPresent>( dict, Define.RESULT_KEY_T_PRESENT ) != null) {
				tPresentList = JSONParser.GetDictList<TPresent>( dict, Define.RESULT_KEY_T_PRESENT );
			}

			// The optional lists keep their empty initializer when GetDictList returns null, and
			// each key is parsed twice.
			if (JSONParser.GetDictList<TChara>( dict, Define.RESULT_KEY_AWAKE_T_CHARA ) != null) {
				awakeTCharaList = JSONParser.GetDictList<TChara>( dict, Define.RESULT_KEY_AWAKE_T_CHARA );
			}

			if (JSONParser.GetDictList<TPet>( dict, Define.RESULT_KEY_AWAKE_T_PET ) != null) {
				awakeTPetList = JSONParser.GetDictList<TPet>( dict, Define.RESULT_KEY_AWAKE_T_PET );
			}

			if (JSONParser.GetDictList<TAccessories>( dict, Define.RESULT_KEY_AWAKE_T_ACCESSORIES ) != null) {
				awakeTAccessoriesList = JSONParser.GetDictList<TAccessories>( dict, Define.RESULT_KEY_AWAKE_T_ACCESSORIES );
			}

		}
	}
}
