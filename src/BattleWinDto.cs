/*
 * Parses the battle-win reply into the updated user, owned characters, pets, accessories, items
 * and decks, the two reward lists and presents. The parameterless constructor leaves every list
 * empty and tUser null. The JSON constructor reads the common header first and stops before the
 * payload when errorCode is positive.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleWinDto:CommonResultDto {

	public TUser tUser;
    public int ret_next_diff;
	public List<TQuest> tQuestList = new List<TQuest>();
	public List<TChara> tCharaList = new List<TChara>();
	public List<TPet> tPetList = new List<TPet>();
	public List<TAccessories> tAccessoriesList = new List<TAccessories>();
	public List<TItem> tItemList = new List<TItem>();
	public List<TDeck> tDeckList = new List<TDeck>();
	public List<GetReward> tresureRewordList = new List<GetReward>();
	public List<GetReward> areaRewordList = new List<GetReward>();
	public List<TPresent> tPresentList = new List<TPresent>();

	public BattleWinDto() {
	}

	public BattleWinDto( string json ) {
		Dictionary<string,object> dict = JSONParser.GetDictJSON( json );
		SetCommonResult( json );

		// Only positive codes stop parsing here, so a zero or negative errorCode falls through and
		// the payload is read.
		if( errorCode > 0 ) {
			return;
		}

		tUser = new TUser( JSONParser.GetDictValDic(dict,Define.RESULT_KEY_T_USER) );
		tQuestList = JSONParser.GetDictList<TQuest>( dict, Define.RESULT_KEY_T_QUEST );
		tCharaList = JSONParser.GetDictList<TChara>( dict, Define.RESULT_KEY_T_CHARA );
		tPetList = JSONParser.GetDictList<TPet>( dict, Define.RESULT_KEY_T_PET );
		tAccessoriesList = JSONParser.GetDictList<TAccessories>( dict, Define.RESULT_KEY_T_ACCESSORIES );
		tItemList = JSONParser.GetDictList<TItem>( dict, Define.RESULT_KEY_T_ITEM );
		tDeckList = JSONParser.GetDictList<TDeck>( dict, Define.RESULT_KEY_T_DECK );
		tresureRewordList = JSONParser.GetDictList<GetReward>( dict, Define.RESULT_KEY_TRESURE_REWARD );
		areaRewordList = JSONParser.GetDictList<GetReward>( dict, Define.RESULT_KEY_AREA_REWARD );
	    ret_next_diff = JSONParser.GetDictValInt(dict, Define.RESULT_KEY_RET_NEXT_DIFF);

		// GetDictList runs twice for the presents key. If it returns null, the initializer's empty
		// list is kept, so callers get an empty list rather than null.
		if (JSONParser.GetDictList<TPresent>( dict, Define.RESULT_KEY_T_PRESENT ) != null) {
			tPresentList = JSONParser.GetDictList<TPresent>( dict, Define.RESULT_KEY_T_PRESENT );
		}
	}
}
