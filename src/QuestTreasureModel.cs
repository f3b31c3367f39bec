/*
 * Caches today's treasure-stage quest definitions and the player's matching quest records, then
 * answers lookups on them by difficulty or quest id. UpdateQuestData fills both lists, and the
 * lookups search only those lists, which start out empty.
 */
using UnityEngine;
using NorveRio;
using System.Collections.Generic;
/// <summary>
/// QuestTreasure用ModelClass
/// </summary>
public class QuestTreasureModel : NHGameObject
{
    private List<MQuest> mQuestList = new List<MQuest>();
    private List<TQuest> tQuestList = new List<TQuest>();

	//Constractor
	public QuestTreasureModel  ()
	{
	}
    public void UpdateQuestData() 
    {
		mQuestList = GetToDayMQuest ();
		tQuestList = GetToDayTQuest (mQuestList);
	}
	
	private List<MQuest> GetToDayMQuest(){
		// Week numbers above 3 are shifted down by 3, so 5 becomes 2. A debug stage id of 0 or
		// more replaces the result.
		int week_num = TimeUtil.GetWeekNum() <= 3 ? TimeUtil.GetWeekNum() : TimeUtil.GetWeekNum()- 3 ;

		if (DataManager.Instance.debug_tresure_stage_id > -1) {
			week_num = DataManager.Instance.debug_tresure_stage_id;
		}
		
		// Quests are kept when their m_stage_id equals the id of the stage returned here.
		MStage mStageData = DataManager.Instance.GetMStage (4, week_num);
		List<MQuest> returnList = new List<MQuest> ();
		List<MQuest> mQuestList = DataManager.Instance.GetMQuestList ();
		
		for (int i = 0; i < mQuestList.Count; i++) {
			if (mQuestList [i].m_stage_id == mStageData.id) {
				returnList.Add (mQuestList [i]);
			}
		}

		return returnList;
	}

	private List<TQuest> GetToDayTQuest(List<MQuest> mList){
		
		List<TQuest> returnList = new List<TQuest> ();
		List<TQuest> tQuestList = DataManager.Instance.GetTQuestList ();
		// Keeps the order of mList; a quest with no matching record is skipped, so the result can
		// be shorter than mList.
		foreach (MQuest mQuest in mList) {
			
			//MQuestのIdとDiff番号 荷からデータ取得する
			TQuest hitData = tQuestList.Find (x => x.m_quest_id == mQuest.id);
			
			//同じIDがなかったら
			if (hitData == null) {
				//何もしない
				continue;
			}
			
			returnList.Add(hitData);
		}
			
		return returnList;
	}

    public Sprite GetBgSprite2D(UI2DSprite obj)
    {
       int week_num =  TimeUtil.GetWeekNum() <= 3 ? TimeUtil.GetWeekNum() : TimeUtil.GetWeekNum()- 3 ;
       // Uses the same week shift as GetToDayMQuest but not the debug override, so week 2 gives
       // tresure_bg_002.
       string path = "tresure_bg_"+week_num.ToString("D3");
       return ResourcesLoader.Load2DSprite(path,"bg",obj.width,obj.height);
    }
    public MQuest GetMQuestDataByDiffNum(int diffNum) {
        // Returns the first cached quest with this difficulty, or null when none matches.
        return mQuestList.Find(x => x.diff_type == diffNum);
    }
	public string GetUseApByDuffNum(int diffNum){

		return Define.STR_TREASURE_USE_AP +GetMQuestDataByDiffNum(diffNum).use_ap;
	}
    public bool isTryQuestByDiffNum(int diffNum) {
		MQuest mQuest  = mQuestList.Find (x => x.diff_type == diffNum);
        // mQuest must be found: an unknown difficulty throws inside this lambda instead of
        // returning false.
        TQuest tQuest = tQuestList.Find(x => x.m_quest_id == mQuest.id);
        if (tQuest == null)
        {
            return false;
        }else
        {
            return true;
        }

    }
    public PQuest GetPQuest(int m_quest_id) {
        MQuest mQuest = mQuestList.Find(x => x.id == m_quest_id);
        TQuest tQuest = tQuestList.Find(x => x.m_quest_id == mQuest.id);
        PQuest pQuest = null;
        // Builds from the player's record when one exists, otherwise from the quest definition.
        if (tQuest != null)
        {
            pQuest = new PQuest(tQuest);
        }else
        {
            pQuest = new PQuest(mQuest);
        }

        return pQuest;
    }
}
