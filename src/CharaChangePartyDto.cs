/*
 * Parses a party-change reply: after the common header it reads the character and deck lists
 * without checking errorCode.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharaChangePartyDto : CommonResultDto {

	public List<TChara> tCharaList = new List<TChara>();
	public List<TDeck> tDeckList = new List<TDeck>();

	public CharaChangePartyDto( string json ) {
		Dictionary<string,object> dict = JSONParser.GetDictJSON( json );
		SetCommonResult( json );

		tCharaList = JSONParser.GetDictList<TChara>( dict, Define.RESULT_KEY_T_CHARA );
		tDeckList = JSONParser.GetDictList<TDeck>( dict, Define.RESULT_KEY_T_DECK );
	}
}
