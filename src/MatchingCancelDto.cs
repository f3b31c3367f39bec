/*
 * Reads only the common result header from a matching-cancel reply.
 */
using UnityEngine;
using System.Collections.Generic;

public class MatchingCancelDto : CommonResultDto {
	public MatchingCancelDto( string json ) {
		Dictionary<string,object> dict = JSONParser.GetDictJSON(json);
		SetCommonResult(json);
	}
}
