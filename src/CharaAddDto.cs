/*
 * Reads only the common result header, errorCode and the update flags, from a character-add reply.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharaAddDto : CommonResultDto {

	public CharaAddDto( string json ) {
		Dictionary<string,object> dict = JSONParser.GetDictJSON( json );
		SetCommonResult( json );
	}
}
