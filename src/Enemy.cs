/*
 * Turns rush master rows (MRush) into battle enemies and tracks progress through a quest's rushes.
 * PEnemy derives an enemy's stats from its MEnemy row and level. RushEnemy gathers one rush's
 * enemies into numbered groups and counts defeats per group. PRush builds one RushEnemy per rush
 * number and steps through them with now_rush. PRush also keeps a second view of the same rows as
 * CountEnemy values, from which SetNextCount copies the current rush number's current group into
 * pEnemyList. Callers report kills through AddDefeat, query the Check methods, then call
 * SetNextCount or SetNextRush.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


/// <summary>
/// Pairs an MRush row with a PEnemy at the row's level, with lane and the row itself attached.
/// Unlike RushEnemy, it sets no size and applies no StatusChangeUtil attack change.
/// </summary>
public struct CountEnemy
{
	public PEnemy pEnemy;

	public CountEnemy(MRush mWave)
	{
		MEnemy enemy = DataManager.Instance.GetMEnemy(mWave.m_enemy_id);

		pEnemy = new PEnemy(enemy, mWave.enemy_lv);
		pEnemy.lane = mWave.lane;
		pEnemy.mRush = mWave;
	}
}

public struct RushCondition 
{
	public enum ConditionType{NONE, A, B, C}
	public ConditionType type;
	public int group_id;
	public int num;

	/// <summary>
	/// Parses a comma-separated requirement. "A,3,5" gives type A, group_id 3, num 5, and "B,4" or
	/// "C,4" gives num 4 with group_id 0. Any other first field leaves NONE with zeros. Missing
	/// fields throw on the array index, and non-numeric ones throw from Int32.Parse.
	/// </summary>
	public RushCondition(string req_1)
	{
		type = ConditionType.NONE;
		group_id = 0;
		num = 0;
		
		string [] cond = req_1.Split(',');		
		switch(cond[0])
		{
		case "A": 
			type = ConditionType.A; 
			group_id = Int32.Parse(cond[1]);
			num = Int32.Parse(cond[2]);
			break;
		case "B": 
			type = ConditionType.B; 
			group_id = 0;
			num = Int32.Parse(cond[1]);
			break;
		case "C": 
			type = ConditionType.C; 
			group_id = 0;
			num = Int32.Parse(cond[1]);
			break;
		default: 
			break;
		}		
	}
}

/// <summary>
/// Keeps one rush's enemies keyed by MRush.group. now_group starts at 1, so AddGroup, AddDefeat and
/// GetNowGroupEnemyList expect group keys numbered 1 to group_count.
/// </summary>
public class RushEnemy
{
	public int rush_no;
	public int group_count;
	public int enemy_num;
	public int now_group = 1;
	public Dictionary<int, List<PEnemy>> enemyDic = new Dictionary<int, List<PEnemy>>();
	public Dictionary<int, int> defeatCountDic = new Dictionary<int, int>(); 
	public bool isMakeEnemy;
	/// <summary>
	/// Null until SetNextCondition runs, because the constructor does not fill it.
	/// </summary>
	public List<RushCondition> nextCondition;
	
	/// <summary>
	/// Keeps only rows with this rush_no. Each PEnemy gets size 1 and a battle-adjusted attack for
	/// both the body and its skill. The first row of a group creates its list and a zero defeat
	/// count and raises group_count, and every row raises enemy_num.
	/// </summary>
	public RushEnemy(List<MRush> mRushList, int rush_no)
	{
		this.rush_no = rush_no;
		
		List<MRush> waveEnemyList = new List<MRush>();
		for(int i=0; i<mRushList.Count; i++)
		{
			if(mRushList[i].rush_no == rush_no)
			{
				waveEnemyList.Add(mRushList[i]);
			}
		}
		
		if(waveEnemyList.Count > 0)
		{
			foreach(MRush rush in waveEnemyList)
			{
				PEnemy penemy = new PEnemy(rush);
				penemy.size = 1.0f;
				penemy.atk = StatusChangeUtil.GetBattleAtk(penemy.atk);
				penemy.pSkill.atk = StatusChangeUtil.GetBattleAtk(penemy.pSkill.atk);
				
				if(enemyDic.ContainsKey(rush.group))
				{
					enemyDic[rush.group].Add(penemy);
				}
				else
				{
					List<PEnemy> enemyGroupList = new List<PEnemy>();
					enemyGroupList.Add(penemy);
					enemyDic.Add(rush.group, enemyGroupList);
					defeatCountDic.Add(rush.group, 0);
					group_count++;
				}
				enemy_num++;
			}
		}
	}
	
	public void AddDefeat()
	{
		defeatCountDic[now_group]++;
	}
	
	public void AddGroup()
	{
		// Stops at group_count. On the last group it changes nothing, so isMakeEnemy and
		// nextCondition stay as they were.
		if(now_group < group_count)
		{
			now_group++;
			isMakeEnemy = false;
			SetNextCondition();
		}
	}
	
	public bool IsLastGroup()
	{
		if(now_group == group_count)
		{
			return true;
		}
		return false;
	}
	
	public bool CheckAllDefeat()
	{
		if(GetLessEnemyNum() == 0)
		{
			return true;
		}
		return false;			
	}
		
	/// <summary>
	/// Rebuilds the list from req_1 and req_2 of every enemy in the current group, so each enemy
	/// adds up to two conditions.
	/// </summary>
	public void SetNextCondition()
	{
		nextCondition = new List<RushCondition>();
		foreach(PEnemy enemy in enemyDic[now_group])
		{
			if(enemy.mRush.req_1 != null)
			{
				nextCondition.Add(new RushCondition(enemy.mRush.req_1));
			}
			if(enemy.mRush.req_2 != null)
			{
				nextCondition.Add(new RushCondition(enemy.mRush.req_2));
			}
		}
	}
	
	public List<PEnemy> GetNowGroupEnemyList()
	{
		return enemyDic[now_group];
	}
	
	/// <summary>
	/// Sums maxLife over every group of this rush, not only now_group.
	/// </summary>
	public int GetNowRushAllLife()
	{
		int all_life = 0;
		
		foreach(KeyValuePair<int, List<PEnemy>> pair in enemyDic)
		{
			foreach(PEnemy penemy in pair.Value)
			{
				all_life += penemy.maxLife;
			}
		}
		
		return all_life;
	}
	
	/// <summary>
	/// Remaining is enemy_num minus defeats summed over all groups. For example, 7 enemies with 2
	/// and 3 defeats in two groups leaves 2.
	/// </summary>
	public int GetLessEnemyNum()
	{
		int now_defeat = 0;
		foreach(KeyValuePair<int, int> groupEnemy in defeatCountDic)
		{
			now_defeat += groupEnemy.Value; 
		}
		
		int rest_num = (enemy_num - now_defeat);

		return rest_num;
	}
}

public class PRush
{
	public int now_rush_no;
	public int total_rush_no;
	public int total_enemy_num;
	public int now_count_no;
	public int now_count_defeat;
	public int now_count_enemy_num;
	public int rush_enemy_num;
	public int now_defeat;
	public int boss_id;	
	public int now_rush;
	public int max_rush_num;
	
	List<int> lifeBarIndexList = new List<int>();
	List<CountEnemy> countEnemyList = new List<CountEnemy>();
	public List<PEnemy> pEnemyList = new List<PEnemy>();
	public List<RushEnemy> rushEnemyList = new List<RushEnemy>();

	/// <summary>
	/// Rows for rush_no 1 must exist, since rushEnemyList[0] is read below. boss_id ends as the
	/// enemy id of the last row with boss &gt; 0.
	/// </summary>
	public PRush(List<MRush> m_rush_list) 
	{
		foreach(MRush rushEnemy in m_rush_list)
		{
			CountEnemy countEnemy= new CountEnemy(rushEnemy);
			countEnemyList.Add(countEnemy);
			
			if(rushEnemy.boss > 0)
				boss_id = rushEnemy.m_enemy_id;
		}
		total_enemy_num = countEnemyList.Count;
		
		
		int nowRushCount = 1;
		// Builds rushes 1, 2, 3 and so on until a number has no rows, so any rush after a gap in
		// numbering is not built.
		while(true)
		{
			RushEnemy rushEnemy = new RushEnemy(m_rush_list, nowRushCount);
			if(rushEnemy.enemyDic.Count > 0)
			{
				nowRushCount++;
				rushEnemyList.Add(rushEnemy);
			}
			else
			{
				break;
			}
		}
		
		now_rush = 0;
		max_rush_num = rushEnemyList.Count;
		rush_enemy_num = rushEnemyList[now_rush].enemy_num;
		
		now_rush_no = 1;
		now_count_no = 0;
		now_count_defeat = 0;
		now_defeat = 0;
		
		
		// Moves now_count_no from 0 to 1, which loads group 1 of rush 1 into pEnemyList.
		SetNextCount();
		
		// This is the highest rush_no among the rows, while max_rush_num counts the consecutive
		// rushes built above.
		total_rush_no = GetRushNum();
	}
	

	
	public RushEnemy GetNowRushEnemy()
	{
		return rushEnemyList[now_rush];
	}
	
	public void AddGroupEnemy()
	{
		// Raises now_group directly, skipping AddGroup's bound check, its isMakeEnemy reset and
		// its new conditions.
		rushEnemyList[now_rush].now_group++;
	}
	
	public bool IsFiestRush()
	{
		if(now_rush == 0)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// now_rush is zero-based and total_rush_no is the highest rush number, hence the minus one.
	/// With 3 rushes, index 2 is last.
	/// </summary>
	public bool IsLastRush()
	{
		if(now_rush == total_rush_no - 1)
			return true;
		
		return false;
	}
	
	/// <summary>
	/// True only on the last rush, and only while its current group contains a boss row.
	/// </summary>
	public bool IsBossRush()
	{
		if(IsLastRush())
		{
			foreach(var list in rushEnemyList[now_rush].GetNowGroupEnemyList())
			{
				if( list.mRush.boss > 0)
				{
					return true;
				}
			}
		}
		return false;
	}
	
	public int GetRushAllLife()
	{
		return rushEnemyList[now_rush].GetNowRushAllLife();
	}
	
	public string GetNowRushMess()
	{
		// For example, now_rush 0 with 3 rushes gives "1/3".
		return (now_rush+1).ToString() + "/" + max_rush_num.ToString();
	}
	
	public string GetRestEnemyMess()
	{
		return "x" + GetNowRushEnemy().GetLessEnemyNum();
	}
	
	public int GetRushNum()
	{
		int max_rush_num = 0;
		
		foreach(CountEnemy countEnemy in countEnemyList)
		{
			if(max_rush_num < countEnemy.pEnemy.mRush.rush_no)
			{
				max_rush_num = countEnemy.pEnemy.mRush.rush_no;
			}
		}
		
		return max_rush_num;
	}
	
	/// <summary>
	/// Picks rows whose rush_no is now_rush_no and whose group is now_count_no, keeping their
	/// order. A boss row's recorded index equals its position in pEnemyList, because both lists are
	/// filled in the same order.
	/// </summary>
	public void SetCountEnemyList()
	{
		pEnemyList.Clear();
		lifeBarIndexList.Clear();
		
		List<CountEnemy> waveCountList = new List<CountEnemy>();
		for(int i=0; i<countEnemyList.Count; i++)
		{
			if(countEnemyList[i].pEnemy.mRush.rush_no == now_rush_no)
			{
				if(countEnemyList[i].pEnemy.mRush.group == now_count_no)
				{
					waveCountList.Add(countEnemyList[i]);
				}
			}
		}
		
		foreach(CountEnemy countEnemy in waveCountList)
		{
			if(countEnemy.pEnemy.mRush.boss > 0)
				lifeBarIndexList.Add(waveCountList.IndexOf(countEnemy));
			
			pEnemyList.Add(countEnemy.pEnemy);
		}
	}
	
	public void AddDefeat()
	{
		now_count_defeat++;
		now_defeat++;
	}
	
	public bool CheckCountClear()
	{
		if(now_count_defeat == now_count_enemy_num)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Each call moves to the next group number and clears that group's defeat count.
	/// now_count_enemy_num becomes that group's size, which is 0 if it has no rows.
	/// </summary>
	public void SetNextCount()
	{
		now_count_no++;
		now_count_defeat = 0;
		
		SetCountEnemyList();
		now_count_enemy_num = pEnemyList.Count;
	}
	
	/// <summary>
	/// Advances the index and the rush number together and reloads the enemy total; now_count_no is
	/// left unchanged.
	/// </summary>
	public void SetNextRush()
	{
		now_rush++;
		now_rush_no++;
		rush_enemy_num = rushEnemyList[now_rush].enemy_num;
	}
	
	public bool CheckClearQuest()
	{
		// now_rush_no is one-based, so this becomes true once the highest rush number is reached.
		if(now_rush_no == total_rush_no)
		{
			return true;   // クリア
		}
		
		return false;
	}
	
	public bool CheckClearWave()
	{
		if(now_defeat == rush_enemy_num)
		{
			return true;
		}
		return false;
	}
	
	public bool CheckLifeBar(int index)
	{
		return lifeBarIndexList.Contains(index);
	}
	
	/// <summary>
	/// Returns the prefab of the first boss row, and needs at least one row with boss &gt; 0.
	/// Without one, Find returns a default CountEnemy whose pEnemy is null.
	/// </summary>
	public int GetBossId()
	{
		return countEnemyList.Find(x => x.pEnemy.mRush.boss > 0 ).pEnemy.prefab;
	}
}

public class PEnemy : PBaseChara
{
	public float size;
	public int prefab;
	public MRush mRush;
	
	public PEnemy()
	{
		/* skip */
	}
	
	public PEnemy(MEnemy mEnemy, int level)
	{	
		SetEnemy(mEnemy, level);
	}
	
	public PEnemy(MRush mRush)
	{
		MEnemy mEnemy = DataManager.Instance.GetMEnemy(mRush.m_enemy_id);
		SetEnemy(mEnemy, mRush.enemy_lv);		
		
		lane = mRush.lane;
		
		this.mRush = mRush;
	}
	
	/// <summary>
	/// Copies the MEnemy fields and interpolates life and attack linearly from base at level 1 to
	/// maximum at max_awake. For example, life 100, max_life 1000, max_level 10, level 4 gives 100
	/// + 900/9*3 = 400. The int cast drops any fraction.
	/// </summary>
	void SetEnemy(MEnemy mEnemy, int level)
	{
		id = (ulong)mEnemy.id;
		attr = mEnemy.attr;
		name = mEnemy.name;
		weapon_type = mEnemy.weapon_type;
		kind = mEnemy.kind;
		
		this.level = level;
		max_level = mEnemy.max_awake;
		
        if (max_level == this.level) {
            life = mEnemy.max_life;
            atk = mEnemy.max_atk;
        } else {
            life = mEnemy.life + (int)((float)(mEnemy.max_life - mEnemy.life) / (float)(max_level - 1) * (this.level - 1));
            atk = mEnemy.atk + (int)((float)(mEnemy.max_atk - mEnemy.atk) / (float)(max_level - 1) * (this.level - 1));
        }

		atk_frame = mEnemy.atk_frame;
		// The attack counter starts full, at atk_frame minus Define.ATK_FRAME_MIN.
		atk_frame_count_max = atk_frame - Define.ATK_FRAME_MIN;
		atk_frame_count = atk_frame_count_max;
		maxLife = life;

		def = mEnemy.def;
		spd = mEnemy.spd;
		stan = mEnemy.stan; 
		reach = mEnemy.reach;
		atk_attr1 = mEnemy.atk_attr1;
		atk_attr2 = mEnemy.atk_attr2;
		atk_attr3 = mEnemy.atk_attr3;
		atk_attr4 = mEnemy.atk_attr4;
		atk_attr5 = mEnemy.atk_attr5;
		kb = mEnemy.kb;		
		now_kb = 0;
		kb_interval = mEnemy.kb_interval;
		m_skill_id = mEnemy.m_skill_id;
		
		target_num = mEnemy.target_num;
		base_size = mEnemy.base_size;
		
		prefab = mEnemy.prefab;
		
		// スキル作成
		pSkill = new PSkill( m_skill_id, 1);

		se_type = mEnemy.se_type;

		isSkill = false;
	}
	
	/// <summary>
	/// Enemies never expire on a timer.
	/// </summary>
	public override bool CheckLessLifeTime()
	{
		return false;
	}
	
	/// <summary>
	/// Counts up by Time.timeScale truncated to an integer, so a scale of 0.5 adds 0 and a scale of
	/// 2 adds 2. It caps at max_cool_time, which readies the skill.
	/// </summary>
	public override void AddCoolTime()
	{
		pSkill.cool_time += (int)(1 * Time.timeScale);
		if(pSkill.cool_time >= pSkill.max_cool_time) {
			pSkill.cool_time = pSkill.max_cool_time;
			isSkill = true;
		}
	}
	
	/// <summary>
	/// Restarts the count at 0 and disables the skill, because an enemy's count runs upward.
	/// </summary>
	public override void SetCoolTimeMax()
	{
		pSkill.cool_time = 0;
		isSkill = false;
	}
	
	public override void HealAll()
	{
		// そもそもいらない
	}
	
	public override void ResetCoolTime()
	{
		// そもそもいらない
	
	}
	
	public override void AddCoolTimeDelta(float time)
	{
		// そもそもいらない
	}
	
	public override void SetCoolTimeDeltaMax()
	{
		// そもそもいらない
	}
	
	public override void ResetCoolTimeDelta()
	{
		// そもそもいらない
		
	}
	
	public override float GetCoolTimeDeltaPer()
	{
		// そもそもいらない
		return 0;
	}
}
