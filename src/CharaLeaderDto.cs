/*
 * Parses a leader-change reply into the common header and the character list, which is read
 * regardless of errorCode.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharaLeaderDto : CommonResultDto {

	public List<TChara> tCharaList = new List<TChara>();

	public CharaLeaderDto( string json ) {
		Dictionary<string,object> dict = JSONParser.GetDictJSON( json );
		SetCommonResult( json );

		tCharaList = JSONParser.GetDictList<TChara>( dict, Define.RESULT_KEY_T_CHARA );
	}
}
