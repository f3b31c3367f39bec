/*
 * Builds a player character's battle stats from its owned record (TChara) and the master tables,
 * and handles accessory bonuses and skill cool-down. The constructor interpolates life and attack
 * by level, then maps speed, reach, kind and attack frame to display labels through fixed
 * thresholds. AddAcceBuf applies accessory percentages to the live stats. UpdateAcceBufValue only
 * totals bonuses into addAcceAtk and addAcceLife. The skill counter runs down from max_cool_time
 * to 0, where isSkill turns true.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class PChara : PBaseChara
{
	public ulong exp;
	public int m_chara_id;
	public int m_rare_id;
	public int bonus_sp;
	public int revival_sp;
	public int max_accessories;
	public bool isFriend;
	public bool isEvol;
	public ulong t_user_id;
    public string username = string.Empty;
	public string detail;
	public int userlv;
	public string chara_serial;
	public string strKind;
	public string strAtkFrame;
	public string strSpd;
	public string strReach;
	public string strFullName;
	public string kindSpriteNameNum;
	public int deck;
	public int leader;
	public int addAcceAtk;
	public int addAcceLife;

    public string help_type = "none";

	public PChara() {}

	public PChara(TChara tChara)
	{
		// Every lookup here is used without a null check except evolution, whose presence alone
		// sets isEvol.
		MChara mChara = DataManager.Instance.GetMChara( tChara.m_chara_id );
		MCharaAwake mCharaAwake = DataManager.Instance.GetMCharaAwake( mChara.m_rare_id, tChara.awake );
		MCharaStatus mCharaStatus = DataManager.Instance.GetMCharaStatus( mChara.m_rare_id, tChara.level );		
		
		MRare rare = DataManager.Instance.GetMRare(mChara.m_rare_id);
		MEvolution evolution = DataManager.Instance.GetMEvolution(mChara.id);
		
		id = tChara.id;
		m_chara_id = mChara.id;
		awake = tChara.awake;
		attr = mChara.attr;
		prefix = mChara.prefix;
		name = mChara.name;
		weapon_type = mChara.weapon_type;
		kind = mChara.kind;
		detail = mChara.detail;
		
		isEvol = evolution == null ? false : true;
		
		max_accessories = mCharaStatus.max_accessories;
		
		chara_serial = mChara.chara_serial;
		
		// Puts the prefix in brackets with "[-]" before the closing bracket, then appends the
		// name.
		if ( prefix != string.Empty )
			strFullName = "[" + prefix + "[-]]" + name;
		else
			strFullName = name;

		level = tChara.level;
		exp = tChara.exp;
		max_level = mCharaAwake.max_lv;
        // Level 100 takes the maximums; any other level grows linearly over 99 steps. For example,
        // life 1000, max_life 5000, level 50 gives 4000/99*49 ≈ 1979.8, cast to 1979, so life is
        // 2979.
        if (tChara.level == 100){
		    life = mChara.max_life;
		    atk = mChara.max_atk;
        }else{
		    life = mChara.life + (int)((float)(mChara.max_life - mChara.life) / 99.0f * (tChara.level - 1));
		    atk = mChara.atk + (int)((float)(mChara.max_atk - mChara.atk) / 99.0f * (tChara.level - 1));
        }

		atk_frame = mChara.atk_frame;
		atk_frame_count_max = atk_frame - Define.ATK_FRAME_MIN;
		atk_frame_count = atk_frame_count_max;
		maxLife = life;
		
		def = mChara.def;
		spd = mChara.spd;
		// Thresholds are tested from the top down, so spd 175 is labelled normal.
		if(spd >= 200) {
			strSpd = Define.DETAIL_SPD_VERY_FAST;
		} else if(spd >= 180) {
			strSpd = Define.DETAIL_SPD_FAST;
		} else if(spd >= 160) {
			strSpd = Define.DETAIL_SPD_NORMAL;
		} else if(spd >= 140) {
			strSpd = Define.DETAIL_SPD_SLOW;
		} else {
			strSpd = Define.DETAIL_SPD_VERY_SLOW;
		}
		
		stan = mChara.stan;
		reach = mChara.reach;
		atk_attr1 = mChara.atk_attr1;
		atk_attr2 = mChara.atk_attr2;
		atk_attr3 = mChara.atk_attr3;
		atk_attr4 = mChara.atk_attr4;
		atk_attr5 = mChara.atk_attr5;
		kb = mChara.kb;
				
		if(reach <= 150) {
			strReach = Define.DETAIL_REACH_SHORT;
		} else if(reach <= 250) {
			strReach = Define.DETAIL_REACH_NORMAL;
		} else if(reach <= 350) {
			strReach = Define.DETAIL_REACH_LONG;
		} else {
			strReach = Define.DETAIL_REACH_HILONG;
		}
		
		// Kind 2 is labelled heal whatever its reach. Other kinds split at reach 250, the same cut
		// the reach label uses.
		if(kind == 2) {
			strKind = Define.DETAIL_KIND_HEAL;
			kindSpriteNameNum = "3";
		} else if(reach <= 250) {
			strKind = Define.DETAIL_KIND_SHORT;
			kindSpriteNameNum = "1";
		} else {
			strKind = Define.DETAIL_KIND_LONG;
			kindSpriteNameNum = "2";
		}

		now_kb = 0;
		kb_interval = mChara.kb_interval;
		m_skill_id = mChara.m_skill_id;		
		m_rare_id = mChara.m_rare_id;
		revival_sp = mChara.revival_sp;
		bonus_sp = mChara.bonus_sp;
		
		target_num = mChara.target_num;
		
		if(atk_frame <= 144) {
			strAtkFrame = Define.DETAIL_ATK_VERY_FAST;
		} else if(atk_frame <= 168) {
			strAtkFrame = Define.DETAIL_ATK_FAST;
		} else if(atk_frame <= 192) {
			strAtkFrame = Define.DETAIL_ATK_NORMAL;
		} else if(atk_frame <= 216) {
			strAtkFrame = Define.DETAIL_ATK_SLOW;
		} else {
			strAtkFrame = Define.DETAIL_ATK_VERY_SLOW;
		}
		t_user_id = tChara.t_user_id;
		userlv = tChara.userlv;
		this.username = tChara.username;

		// スキル作成
		pSkill = new PSkill( m_skill_id, mCharaStatus.skill_lv);
		
		max_awake = rare.max_awake;
		
		deck = tChara.deck;
		leader = tChara.leader;

		isSkill = true;
		isRevival = false;
		
		base_size = mChara.base_size;
		se_type = mChara.se_type;


	}
	
	/// <summary>
	/// Applies each accessory in list order straight onto the stats, so percentages compound: two
	/// 10% attack items on 100 give 110, then 121. Life refills to the new maximum, and kind 3
	/// shortens the attack counter by its value. Calling this again stacks every bonus again.
	/// </summary>
	public void AddAcceBuf()
	{
		List<TAccessories> tAcceList = DataManager.Instance.GetTAccessoriesList(id);

		for(int i = 0; i < tAcceList.Count; i++) {
			PAccessories pAcc = new PAccessories(tAcceList[i]);
			
			switch(pAcc.kind) {
			case 1:
				atk += (int)((float)atk * pAcc.value / 100.0f);
				break;
			case 2:
				maxLife += (int)((float)maxLife * pAcc.value / 100.0f);
				life = maxLife;
				break;
			case 3:
				atk_frame_count_max -= (int)pAcc.value;
				atk_frame_count = atk_frame_count_max;
				break;
			}
		}
	}

	/// <summary>
	/// Swaps the accessory with id targetId for addTAcce, or only appends it when targetId is 0. It
	/// then totals bonuses without changing atk or maxLife. Only the first accessory of each
	/// m_accessories_id counts, so a 10% item on atk 200 adds 20 once. Kind 3 adds nothing here.
	/// </summary>
	public void UpdateAcceBufValue(ulong targetId, TAccessories addTAcce)
	{
		List<TAccessories> tAcceList = DataManager.Instance.GetTAccessoriesList(id);
		if ( tAcceList == null )
			tAcceList = new List<TAccessories>();
		
		if ( addTAcce != null )
		{
			if(targetId > 0)
			{
				foreach( TAccessories tacce in tAcceList )
				{
					if( tacce.id == targetId ) 
					{
						tAcceList.Remove(tacce);
						break;
					}
				}
			}
			tAcceList.Add(addTAcce);
		}
		
		this.addAcceAtk = 0;
		this.addAcceLife = 0;
		
		List<int> chkIds = new List<int>();
		foreach( TAccessories addTacce in tAcceList )
		{
			if( true == chkIds.Contains(addTacce.m_accessories_id))
				continue;
			
			chkIds.Add(addTacce.m_accessories_id);
			
			PAccessories addPacc = new PAccessories(addTacce);
			switch(addPacc.kind) {
			case 1:
				addAcceAtk += (int)((float)atk * addPacc.value / 100.0f);
				break;
			case 2:
				addAcceLife += (int)((float)maxLife * addPacc.value / 100.0f);
				break;
			case 3:
				break;
			}
		}
	}

	/// <summary>
    /// スキルのSPを取得
    /// </summary>
	public int GetSkillSp()
	{

        return this.pSkill.skill_sp;

	}

	public override void AddCoolTime()
	{
		// Time.timeScale is truncated, so 0.5 subtracts 0 and 2 subtracts 2.
		pSkill.cool_time -= (int)(1 * Time.timeScale);
		
		if(pSkill.cool_time <= 0) {
			pSkill.cool_time = 0;
			isSkill = true;
		}
	}
	
	/// <summary>
	/// Fraction of the cool-down still remaining, clamped to 0..1. For example, 30 of 120 gives
	/// 0.25.
	/// </summary>
	public float GetCoolTimePer()
	{
		float per = 0f;
		
		per = (float)pSkill.cool_time / (float)pSkill.max_cool_time;
		
		if(per <= 0f) {
			per = 0f;
		} else if(per >= 1f) {
			per = 1f;
		}
		
		return per;
	}
	
	public override void ResetCoolTime()
	{
		pSkill.cool_time = pSkill.max_cool_time;
		isSkill = false;
	}
	
	/// <summary>
	/// Clears the counter, so the skill is ready at once.
	/// </summary>
	public override void SetCoolTimeMax()
	{
		pSkill.cool_time = 0;
		isSkill = true;
	}
	
	/// <summary>
	/// Seconds-based counterpart of AddCoolTime; it drains cool_time_delta by the elapsed time.
	/// </summary>
	public override void AddCoolTimeDelta(float time)
	{
		pSkill.cool_time_delta -= time;
		
		if(pSkill.cool_time_delta <= 0f) {
			pSkill.cool_time_delta = 0f;
			isSkill = true;
		}
	}
	
	public override void SetCoolTimeDeltaMax()
	{
		pSkill.cool_time_delta = 0f;
		isSkill = true;
	}
	
	public override void ResetCoolTimeDelta()
	{
		pSkill.cool_time_delta = pSkill.cool_time_delta_max;
		isSkill = false;
	}
	
	public override float GetCoolTimeDeltaPer()
	{
		float per = 0f;
		
		per = pSkill.cool_time_delta / pSkill.cool_time_delta_max;
		
		if(per <= 0f) {
			per = 0f;
		} else if(per >= 1f) {
			per = 1f;
		}
		
		return per;
	}
	
	public override void HealAll()
	{
		life = maxLife;
		
		now_kb = 0;
	}
	
	public override bool CheckLessLifeTime()
	{
		return false;
	}
	
}
