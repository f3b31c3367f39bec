/*
 * Builds a pet's battle data from its TPet record and MPet row. Unlike a character, a pet's level
 * is its awake value. It also has a timed presence of 30 seconds of frames, which
 * CheckLessLifeTime drains. Its own cool-down fields gate isRevival rather than the skill. Both
 * its frame-counted and seconds-based cool-downs run down to 0.
 */
using UnityEngine;

public class PPet : PBaseChara
{
	public int exp;
	
	public int m_pet_id;
	public int m_rare_id;
	public int bonus_sp;
	public int revival_sp;
	
	public int deck;
	
	public int life_time;
	public int max_life_time;
	
	public int cool_time;
	public int max_cool_time;
	
	public float cool_time_delta;
	public float cool_time_delta_max;
	
	public int prefab;

	public PPet() { /* Skip */}
	
	public PPet(TPet tPet)
	{
		MPet mPet = DataManager.Instance.GetMPet(tPet.m_pet_id);
		
		id = tPet.id;
		m_pet_id = mPet.id;
		awake = tPet.awake;
		max_awake = mPet.max_awake;
		attr = mPet.attr;
		name = mPet.name;
		weapon_type = mPet.weapon_type;
		kind = mPet.kind;
		deck = tPet.deck;
		
		prefab = mPet.prefab;
		
		// Level comes from awake, so life and attack interpolate across awakenings and reach the
		// maximums when awake equals max_awake.
		level = tPet.awake;				
		exp = tPet.exp;		
		max_level = mPet.max_awake;	
		if (max_level == level) {
			life = mPet.max_life;
			atk = mPet.max_atk;
		} else {
			life = mPet.life + (int)((float)(mPet.max_life - mPet.life) /  (float)(max_level - 1) * (level - 1));
			atk = mPet.atk + (int)((float)(mPet.max_atk - mPet.atk) /  (float)(max_level - 1) * (level - 1));
		}
		atk_frame = mPet.atk_frame;
		atk_frame_count_max = atk_frame - Define.ATK_FRAME_MIN;
		atk_frame_count = atk_frame_count_max;
		maxLife = life;
		
		def = mPet.def;
		spd = mPet.spd;
		stan = mPet.stan;
		reach = mPet.reach;
		atk_attr1 = mPet.atk_attr1;
		atk_attr2 = mPet.atk_attr2;
		atk_attr3 = mPet.atk_attr3;
		atk_attr4 = mPet.atk_attr4;
		atk_attr5 = mPet.atk_attr5;
		kb = mPet.kb;
		
		kb_interval = mPet.kb_interval;
		m_skill_id = mPet.m_skill_id;
		
		m_rare_id = mPet.m_rare_id;
		revival_sp = mPet.revival_sp;
		bonus_sp = mPet.bonus_sp;
		
		// 30 seconds counted in frames at Define.APP_FPS; life_time_delta_max below holds the same
		// span in seconds.
		life_time = Define.APP_FPS * 30;
		max_life_time = life_time;
		
		target_num = mPet.target_num;
		
		// スキル作成
		pSkill = new PSkill( m_skill_id, 1);

		cool_time = 0;
		max_cool_time = mPet.cool_time;
		cool_time_delta = 0;
		cool_time_delta_max = mPet.cool_time / Define.APP_FPS;
		
		life_time_delta = 0;
		life_time_delta_max = 30f;
		
		base_size = mPet.base_size;
		se_type = mPet.se_type;
		
		isRevival = true;
		isSkill = false;
	}

	public int GetRevivalSp()
	{
		return revival_sp;
	}
	
	/// <summary>
	/// Called once per frame. Returns true once the time runs out, and life_time stays clamped at
	/// 0.
	/// </summary>
	public override bool CheckLessLifeTime()
	{
		life_time -= (int)(1 * Time.timeScale);
		
		if(life_time <= 0) {
			life_time = 0;
			return true;
		}
		return false;
	}
	
	public override void AddCoolTime()
	{
		cool_time -= (int)(1 * Time.timeScale);
		
		if(cool_time <= 0) {
			cool_time = 0;
			isRevival = true;
		}
	}
	
	/// <summary>
	/// Fraction of the revival cool-down remaining, clamped to 0..1.
	/// </summary>
	public float GetCoolTimePer()
	{
		float per = 0f;
		
		per = (float)cool_time / (float)max_cool_time;
		
		if(per <= 0f) {
			per = 0f;
		} else if(per >= 1f) {
			per = 1f;
		}
		
		return per;
	}
	
	public override void ResetCoolTime()
	{
		cool_time = max_cool_time;
		isRevival = false;
	}
	
	public override void SetCoolTimeMax()
	{
		cool_time = 0;
		isRevival = true;
	}
	
	public override void AddCoolTimeDelta(float time)
	{
		cool_time_delta -= time;
		
		if(cool_time_delta <= 0f) {
			cool_time_delta = 0f;
			isRevival = true;
		}
	}
	
	public override void SetCoolTimeDeltaMax()
	{
		cool_time_delta = 0f;
		isRevival = true;
	}
	
	public override void ResetCoolTimeDelta()
	{
		cool_time_delta = cool_time_delta_max;
		isRevival = false;

	}
	
	public override float GetCoolTimeDeltaPer()
	{
		float per = 0f;
		
		per = cool_time_delta / cool_time_delta_max;
		
		if(per <= 0f) {
			per = 0f;
		} else if(per >= 1f) {
			per = 1f;
		}
		
		return per;
	}
	
	/// <summary>
	/// Besides life, this restores the full presence time in both frames and seconds.
	/// </summary>
	public override void HealAll()
	{
		life = maxLife;
		life_time = max_life_time;
		life_time_delta = life_time_delta_max;
	}
}
