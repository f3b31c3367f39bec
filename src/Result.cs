/// <summary>
/// Quest result that QuestBattleModel.GetQuestResult fills for the result screens.
/// </summary>
public class Result
{
	public bool isWin;
	public string questName;
	public int clearTime;				// クリア時間(秒)
	public int money;
	public int exp;
	public int tresureCnt;
	public int lvPer;
	public int rank;
	public int before_user_level;		// クエスト開始時のユーザー情報
	public int before_user_exp;
	public int before_user_need_exp;
	public PQuest pQuest;
}
