/*
 * Parses a user-log reply without checking errorCode. The log list replaces its empty initializer
 * only when GetDictList returns non-null.
 */
using UnityEngine;
using System.Collections.Generic;

public class MypageGetUserLogDto : CommonResultDto {

	public List<TUserLog> tUsrLogList = new List<TUserLog>();

	public MypageGetUserLogDto( string json ) {
		Dictionary<string,object> dict = JSONParser.GetDictJSON( json );
		SetCommonResult( json );

		if( JSONParser.GetDictList<TUserLog>( dict, Define.RESULT_KEY_T_USER_LOG ) != null ) {
			tUsrLogList = JSONParser.GetDictList<TUserLog>( dict, Define.RESULT_KEY_T_USER_LOG );
		}
	}
}
