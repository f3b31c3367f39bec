/*
 * Parses a battle-loss response: the raw text feeds SetCommonResult, while the parsed dictionary
 * supplies the user record and quest list under Define keys.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleLoseDto : CommonResultDto 
{
	public TUser       tUser;
    public List<TQuest> tQuestList = new List<TQuest>();
    
	public BattleLoseDto (string json) 
	{
		Dictionary<string, object> jsonDic = JSONParser.GetDictJSON(json);
		SetCommonResult(json);
		tUser        = new TUser(JSONParser.GetDictValDic(jsonDic, Define.RESULT_KEY_T_USER));
		tQuestList   = JSONParser.GetDictList<TQuest>(jsonDic, Define.RESULT_KEY_T_QUEST);  
	}
}
