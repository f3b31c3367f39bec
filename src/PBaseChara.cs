using UnityEngine;

/// <summary>
/// Fighting unit shared by PChara, PPet and PEnemy: the stats the battle reads and the per-frame
/// counters for attack, knock-back and field time.
/// </summary>
public abstract class PBaseChara
{
	public ulong id;
	public string name;
	public string prefix;
	public int attr;
	public int kind;
	public int weapon_type;
	public int awake;
	public int max_awake;
	public int level;
	public int max_level;
	public int life;
	public int maxLife;
	public int atk;
	public int def;
	public int spd;
	public int stan;
	public int reach;
	public int atk_frame;
	public int atk_frame_count;
	public int atk_frame_count_max;
	public int atk_attr1;				// タイプダメージの追加倍率(%)
	public int atk_attr2;
	public int atk_attr3;
	public int atk_attr4;
	public int atk_attr5;
	public int kb;
	public int now_kb;
	public int kb_interval;
	public int kb_out_time;				// ノックバック退場の残りフレーム
	public int lane;
	public int m_skill_id;
	public int target_num;
	public int se_type;
	public float base_size;
	public PSkill pSkill;
	public bool isSkill;
	public bool isRevival;
	public float life_time_delta;		// 場に居られる残り秒数
	public float life_time_delta_max;

	public abstract void AddCoolTime();
	public abstract void ResetCoolTime();
	public abstract void SetCoolTimeMax();
	public abstract void AddCoolTimeDelta(float time);
	public abstract void SetCoolTimeDeltaMax();
	public abstract void ResetCoolTimeDelta();
	public abstract float GetCoolTimeDeltaPer();
	public abstract void HealAll();
	public abstract bool CheckLessLifeTime();

	/// <summary>
	/// Life does not go below zero.
	/// </summary>
	public void SetDamage(int damage)
	{
		life = System.Math.Max(life - damage, 0);
	}

	public void Heal(int v)
	{
		life = System.Math.Min(life + v, maxLife);
	}

	public float GetLifePer()
	{
		return (float)life / (float)maxLife;
	}

	// 回復が必要か
	public bool CheckLessLife()
	{
		return life < maxLife;
	}

	/// <summary>
	/// Counts the field time down by the frame's seconds and reports true once it reaches zero.
	/// </summary>
	public bool CheckLessLifeTimeDelta()
	{
		life_time_delta -= Time.deltaTime;
		if(life_time_delta <= 0f) {
			life_time_delta = 0f;
			return true;
		}
		return false;
	}

	public bool IsHealType()
	{
		return kind == Define.KIND_HEAL;
	}

	public void ResetAtkFrameCount()
	{
		atk_frame_count = atk_frame_count_max;
	}

	/// <summary>
	/// Counts the knock-back time down by one scaled frame, like the cool times, and reports true
	/// once the unit may come back.
	/// </summary>
	public bool CheckDownKBOutTime()
	{
		kb_out_time -= (int)(1 * Time.timeScale);
		if(kb_out_time <= 0) {
			kb_out_time = 0;
			return true;
		}
		return false;
	}
}
