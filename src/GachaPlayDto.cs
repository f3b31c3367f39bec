/*
 * Parses a gacha-play reply. Only a zero errorCode leads to reading the user, characters, items
 * and the gacha reward list.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaPlayDto : CommonResultDto {

	public TUser tUser;
	public List<TChara> tCharaList = new List<TChara>();
	public List<TItem> tItemList = new List<TItem>();
	public List<GetReward> gacha_reward_list = new List<GetReward>();

	public GachaPlayDto( string json ) {
		Dictionary<string,object> dict = JSONParser.GetDictJSON( json );
		SetCommonResult( json );

		if( errorCode == 0 ) {
			tUser = new TUser(JSONParser.GetDictValDic(dict,Define.RESULT_KEY_T_USER) );
			tCharaList = JSONParser.GetDictList<TChara>( dict, Define.RESULT_KEY_T_CHARA );
			tItemList = JSONParser.GetDictList<TItem>( dict, Define.RESULT_KEY_T_ITEM );

			// Rewards are read as GetReward entries under their own key, separate from the updated
			// character and item lists.
			gacha_reward_list = JSONParser.GetDictList<GetReward>( dict, Define.RESULT_KEY_REWARD_GACHA );
		}
	}
}
