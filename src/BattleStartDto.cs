/*
 * Builds the battle-start reply from a JSON string. SetCommonResult reads the common header first,
 * and the user, quests, drop, help and other leaders and rush entries are filled in only when
 * errorCode is 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleStartDto:CommonResultDto {

	public TUser tUser;
	public List<TQuest> tQuestList = new List<TQuest>();
	public TQuestDrop tQuestDrop;
	public List<TChara> tHelpLeaderList = new List<TChara>();
	public List<TChara> tOtherLeaderList = new List<TChara>();
	public List<MRush> mRushList = new List<MRush>();

	public BattleStartDto( string json ) {
		Dictionary<string,object> dict = JSONParser.GetDictJSON( json );
		SetCommonResult( json );

		// On any nonzero code, including one set by the update checks, the lists keep their empty
		// initializers and tUser and tQuestDrop stay null.
		if( errorCode == 0 ) {
			tUser = new TUser( JSONParser.GetDictValDic(dict,Define.RESULT_KEY_T_USER) );
			tQuestList = JSONParser.GetDictList<TQuest>( dict, Define.RESULT_KEY_T_QUEST );
			tQuestDrop = new TQuestDrop( JSONParser.GetDictValDic(dict,Define.RESULT_KEY_T_QUEST_DROP) );
			tHelpLeaderList = JSONParser.GetDictList<TChara>( dict, Define.RESULT_KEY_T_HELP_LEADER );
			tOtherLeaderList = JSONParser.GetDictList<TChara>( dict, Define.RESULT_KEY_T_OTHER_LEADER );
			mRushList = JSONParser.GetDictList<MRush>( dict, Define.RESULT_KEY_M_RUSH );
		}
	}
}
