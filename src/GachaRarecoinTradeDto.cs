/*
 * Parses a rare-coin trade reply. With errorCode 0 it reads the updated user, the character, pet
 * and item lists and the trade reward list. Otherwise tUser stays null and the lists stay empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaRarecoinTradeDto : CommonResultDto {

	public TUser tUser;
	public List<TChara> tCharaList = new List<TChara>();
	public List<TPet> tPetList = new List<TPet>();
	public List<TItem> tItemList = new List<TItem>();
	public List<GetReward> trade_reward_list = new List<GetReward>();

	public GachaRarecoinTradeDto( string json ) {
		Dictionary<string,object> dict = JSONParser.GetDictJSON( json );
		SetCommonResult( json );

		if( errorCode == 0 ) {
			tUser = new TUser(JSONParser.GetDictValDic(dict,Define.RESULT_KEY_T_USER) );
			tCharaList = JSONParser.GetDictList<TChara>( dict, Define.RESULT_KEY_T_CHARA );
			tPetList = JSONParser.GetDictList<TPet>( dict, Define.RESULT_KEY_T_PET );
			tItemList = JSONParser.GetDictList<TItem>( dict, Define.RESULT_KEY_T_ITEM );

			// The trade rewards use their own key but the same GetReward shape as the gacha
			// rewards.
			trade_reward_list = JSONParser.GetDictList<GetReward>( dict, Define.RESULT_KEY_REWARD_TRADE );
		}
	}
}
