/*
 * Parses the takeover reply. t_terminal_id is read by literal key only when present, and errorCode
 * is not checked.
 */
using UnityEngine;
using System.Collections.Generic;

public class TitleTakeoverDto:CommonResultDto {

	public string t_terminal_id;

	public TitleTakeoverDto( string json ) {
		Dictionary<string,object> dict = JSONParser.GetDictJSON( json );

		SetCommonResult( json );

		if ( dict.ContainsKey( "t_terminal_id" ) ) {
			t_terminal_id = JSONParser.GetDictValString( dict, "t_terminal_id" );
		}
	}
}
