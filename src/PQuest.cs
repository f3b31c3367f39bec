/// <summary>
/// Combines a quest's master row (MQuest) with a user's progress record (TQuest) into one flat
/// object. The TQuest constructor looks up the master row through DataManager and copies both sets
/// of fields. The MQuest constructor copies only the master fields and sets id to 0 and clear_count
/// to -1. With it, t_user_id, count, clear_rank and get_reward keep their default of 0.
/// </summary>
public class PQuest
{
	
	/*system property*/
	public int m_quest_id;
	public string title;
	public int m_stage_id;
	public int use_ap;
	public int area_num;
	public int diff_type;
	public int reward_id;
	public int direction;
	public float x_pos;
	public float y_pos;
	public int rank_s;
	public int rank_a;
	public int rank_b;
	public string mission_title;
	public string mission_clear_detail;
	public int reward_kind;
	public int reward_num;
	public int visible_type;
	public int visible_id;
	public int visible_arrow;
	public int m_pet_id;
	public int max_tresure;
	public ulong exp;
	public ulong money;
	public int m_drop_group;
	public int bgm_type;
	
	
	/*user property*/
	public ulong id;
	public ulong t_user_id;
	public int count;
	public int clear_count;
	public int clear_rank;
	public int get_reward;
	
	public PQuest(){}
	
	public PQuest(TQuest tQuest){
		// The looked-up row is used without a null check. m_quest_id is taken from the TQuest
		// further down, not from this row.
		MQuest mQuest = DataManager.Instance.GetMQuest(tQuest.m_quest_id);
		this.title = mQuest.title;
		this.m_stage_id = mQuest.m_stage_id;
		this.use_ap = mQuest.use_ap;
		this.area_num = mQuest.area_num;
		this.diff_type = mQuest.diff_type;
		this.reward_id = mQuest.reward_id;
		this.direction = mQuest.direction;
		this.x_pos = mQuest.x_pos;
		this.y_pos = mQuest.y_pos;
		this.rank_s = mQuest.rank_s;
		this.rank_a = mQuest.rank_a;
		this.rank_b = mQuest.rank_b;
		this.mission_title = mQuest.mission_title;
		this.mission_clear_detail = mQuest.mission_clear_detail;
		this.reward_kind = mQuest.reward_kind;
		this.reward_num = mQuest.reward_num;
		this.visible_type = mQuest.visible_type;
		this.visible_id = mQuest.visible_id;
		this.visible_arrow = mQuest.visible_arrow;
		this.m_pet_id = mQuest.m_pet_id;
		this.max_tresure = mQuest.max_tresure;
		this.exp = mQuest.exp;
		this.money = mQuest.money;
		this.m_drop_group = mQuest.m_drop_group;
		this.bgm_type = mQuest.bgm_type;


		this.id = tQuest.id;
		this.t_user_id = tQuest.t_user_id;
		this.m_quest_id = tQuest.m_quest_id;
		this.count = tQuest.count;
		this.clear_count = tQuest.clear_count;
		this.clear_rank = tQuest.clear_rank;
		this.get_reward = tQuest.get_reward;

		
	}

	/// <summary>
	/// Initializes the quest by MQuest.
	/// </summary>
	/// <param name='mQuest'>
	/// MQuest.
	/// </param>
	public PQuest(MQuest mQuest)
	{
		// Here m_quest_id is the master row's own id.
		this.m_quest_id = mQuest.id;

		this.title = mQuest.title;
		this.m_stage_id = mQuest.m_stage_id;
		this.use_ap = mQuest.use_ap;
		this.area_num = mQuest.area_num;
		this.diff_type = mQuest.diff_type;
		this.reward_id = mQuest.reward_id;
		this.direction = mQuest.direction;
		this.x_pos = mQuest.x_pos;
		this.y_pos = mQuest.y_pos;
		this.rank_s = mQuest.rank_s;
		this.rank_a = mQuest.rank_a;
		this.rank_b = mQuest.rank_b;
		this.mission_title = mQuest.mission_title;
		this.mission_clear_detail = mQuest.mission_clear_detail;
		this.reward_kind = mQuest.reward_kind;
		this.reward_num = mQuest.reward_num;
		this.visible_type = mQuest.visible_type;
		this.visible_id = mQuest.visible_id;
		this.visible_arrow = mQuest.visible_arrow;
		this.m_pet_id = mQuest.m_pet_id;
		this.max_tresure = mQuest.max_tresure;
		this.exp = mQuest.exp;
		this.money = mQuest.money;
		this.m_drop_group = mQuest.m_drop_group;
		this.bgm_type = mQuest.bgm_type;
		

		this.id = (ulong)0;
		// Set to -1 rather than left at 0, so a test such as clear_count == 0 is false for
		// instances built here.
		this.clear_count = -1;
	}
}
