/*
 * Parses a pet-change reply into the common header plus a pet list, which is read whatever
 * errorCode holds.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharaChangePetDto:CommonResultDto {

	public List<TPet> tPetList = new List<TPet>();

	public CharaChangePetDto( string json ) {
		Dictionary<string,object> dict = JSONParser.GetDictJSON( json );
		SetCommonResult( json );

		tPetList = JSONParser.GetDictList<TPet>( dict, Define.RESULT_KEY_T_PET );
	}
}
