/*
 * Parses a room-creation reply into the common header and a TOnline object. The TOnline is built
 * from its sub-dictionary even when errorCode is nonzero.
 */
using UnityEngine;
using System.Collections.Generic;

public class MakeRoomDto : CommonResultDto {

	public TOnline tOnline;

	public MakeRoomDto( string json ) {
		Dictionary<string,object> dict = JSONParser.GetDictJSON( json );
		SetCommonResult( json );

		tOnline = new TOnline( JSONParser.GetDictValDic(dict,Define.RESULT_KEY_T_ONLINE) );
	}
}
