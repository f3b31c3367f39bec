/*
 * Parses a revival response; the user record is read only when SetCommonResult leaves errorCode at
 * 0, otherwise tUser stays null.
 */
using UnityEngine;
using System.Collections.Generic;
	
public class BattleRevivalDto : CommonResultDto 
{
	public TUser       tUser; 
    public BattleRevivalDto (string json) 
	{
		Dictionary<string, object> jsonDic = JSONParser.GetDictJSON(json);
		SetCommonResult(json);
		if (this.errorCode == 0) {
			tUser        = new TUser(JSONParser.GetDictValDic(jsonDic, Define.RESULT_KEY_T_USER));
		}
	}
}
