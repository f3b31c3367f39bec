/*
 * Parses the rank-matching start reply. With errorCode 0 it reads the online data and player_num;
 * otherwise tOnline stays null and player_num stays 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankMatchingStartDto : CommonResultDto {

	public TOnline tOnline;
	public int player_num;

	public RankMatchingStartDto ( string json ) {
		Dictionary<string,object> dict = JSONParser.GetDictJSON( json );
		SetCommonResult( json );

		if ( errorCode == 0 ) {
			tOnline = new TOnline(JSONParser.GetDictValDic(dict,Define.RESULT_KEY_T_ONLINE));
			player_num = JSONParser.GetDictValInt(dict,Define.RESULT_KEY_ONLINE_PLAYER_NUM);
		}
	}
}
