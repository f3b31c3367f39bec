/*
 * Parses a character-evolution reply. After the common header, a zero errorCode leads to reading
 * the user, accessories, characters, decks and items. The evolution result is wrapped in a
 * GetReward built from its own sub-dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharaEvolDto:CommonResultDto {

	public TUser tUser;
	public GetReward evolResult;
	public List<TChara> tCharaList = new List<TChara>();
	public List<TItem> tItemList = new List<TItem>();
	public List<TAccessories> tAccessoriesList = new List<TAccessories>();
	public List<TDeck> tDeckList = new List<TDeck>();

	public CharaEvolDto(string json) {
		Dictionary<string, object> dict = JSONParser.GetDictJSON (json);
		SetCommonResult (json);

		// With a nonzero code, tUser and evolResult stay null and the four lists stay empty.
		if( errorCode == 0 ) {
			tUser = new TUser(JSONParser.GetDictValDic(dict,Define.RESULT_KEY_T_USER) );
			tAccessoriesList = JSONParser.GetDictList<TAccessories>( dict, Define.RESULT_KEY_T_ACCESSORIES );
			tCharaList = JSONParser.GetDictList<TChara>( dict, Define.RESULT_KEY_T_CHARA );
			tDeckList = JSONParser.GetDictList<TDeck>( dict, Define.RESULT_KEY_T_DECK );
			tItemList = JSONParser.GetDictList<TItem>( dict, Define.RESULT_KEY_T_ITEM );
			evolResult = new GetReward (JSONParser.GetDictValDic(dict,Define.RESULT_KEY_EVOL_RESULT ));
		}
	}
}
