/*
 * Parses the online-end reply. When errorCode is 0 it reads the user, characters, score log and
 * reward list, then the optional single present, online reward and present list.
 */
using UnityEngine;
using System.Collections.Generic;

public class OnlineEndDto : CommonResultDto {

	public TUser tUser;
	public List<TChara> tCharaList = new List<TChara>();
	public TOnlineScoreLog tOnlineScoreLog;
	/// <summary>
	/// Unlike the other lists, this one has no initializer. It stays null unless a zero errorCode
	/// leads to its read.
	/// </summary>
	public List<TReward> tRewardList;
	public List<TPresent> tPresentList = new List<TPresent>();
	public TPresent tPresent;
	public GetReward onlineReward;

	public OnlineEndDto( string json ) {
		Dictionary<string,object> dict = JSONParser.GetDictJSON( json );
		SetCommonResult( json );

		if( errorCode == 0 ) {
			tUser = new TUser(JSONParser.GetDictValDic(dict,Define.RESULT_KEY_T_USER) );
			tCharaList = JSONParser.GetDictList<TChara>(dict, Define.RESULT_KEY_T_CHARA);
			tOnlineScoreLog = new TOnlineScoreLog( JSONParser.GetDictValDic(dict,Define.RESULT_KEY_T_ONLINE_SCORE_LOG) );
			tRewardList = JSONParser.GetDictList<TReward>( dict, Define.RESULT_KEY_T_REWARD );
			
			if( JSONParser.GetDictValDic(dict,Define.RESULT_KEY_T_PRESENT) != null ) {
				tPresent = new TPresent( JSONParser.GetDictValDic(dict,Define.RESULT_KEY_T_PRESENT) );
			}
			
			if( JSONParser.GetDictValDic(dict,Define.RESULT_KEY_ONLINE_REWARD) != null ) {
				onlineReward = new GetReward( JSONParser.GetDictValDic(dict,Define.RESULT_KEY_ONLINE_REWARD) );
			}

			// The present key is read twice, first as one dictionary for tPresent and then as a
			// list here. Each form is assigned only if its own read is non-null.
			if (JSONParser.GetDictList<TPresent>( dict, Define.RESULT_KEY_T_PRESENT ) != null) {
				tPresentList = JSONParser.GetDictList<TPresent>( dict, Define.RESULT_KEY_T_PRESENT );
			}
		}
	}
}
