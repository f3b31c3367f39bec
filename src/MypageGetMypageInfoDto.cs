/*
 * Parses the my-page reply into user logs, presents and banners. None of the reads depend on
 * errorCode. Each list is replaced only when GetDictList returns non-null, so a null result leaves
 * the empty initializer.
 */
using UnityEngine;
using System.Collections.Generic;

public class MypageGetMypageInfoDto : CommonResultDto {

	public List<TUserLog> tUsrLogList = new List<TUserLog>();
	public List<TPresent> tPresentList = new List<TPresent>();
	public List<MBanner> mBannerList = new List<MBanner>();

	public MypageGetMypageInfoDto( string json ) {
		Dictionary<string,object> dict = JSONParser.GetDictJSON( json );
		SetCommonResult( json );

		// Each key is parsed twice, once for the test and once for the assignment.
		if (JSONParser.GetDictList<TUserLog>( dict, Define.RESULT_KEY_T_USER_LOG ) != null) {
			tUsrLogList = JSONParser.GetDictList<TUserLog>( dict, Define.RESULT_KEY_T_USER_LOG );
		}

		if (JSONParser.GetDictList<TPresent>( dict, Define.RESULT_KEY_T_PRESENT ) != null) {
			tPresentList = JSONParser.GetDictList<TPresent>( dict, Define.RESULT_KEY_T_PRESENT );
		}

		if (JSONParser.GetDictList<MBanner>( dict, Define.RESULT_KEY_M_BANNER ) != null) {
			mBannerList = JSONParser.GetDictList<MBanner>( dict, Define.RESULT_KEY_M_BANNER );
		}
	}
}
