/*
 * Parses the user-registration reply into the header and t_user_id. The id is read by literal key
 * without checking errorCode.
 */
using UnityEngine;
using System.Collections.Generic;

public class RegistUserDto : CommonResultDto {

	public int t_user_id;

	public RegistUserDto( string json ) {
		Dictionary<string,object> dict = JSONParser.GetDictJSON( json );
		SetCommonResult( json );

		// ユーザーID
		t_user_id = JSONParser.GetDictValInt(dict,"t_user_id");
	}
}
