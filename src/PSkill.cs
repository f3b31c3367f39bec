/*
 * Builds a runtime skill from a skill master row at a given level. Attack is interpolated by
 * level, attack frames and reach become display labels, the cooldown counters start at zero, and
 * viewAtk scales attack by hit count.
 */
using UnityEngine;

public class PSkill {

	public int	id;						// ID
	public string name;					// 名前
	public int	kind;					// 種類	1:スキル	2:必殺技
	public int	skill_sp;				// APの上昇度
	public int	level;					// レベル
	public int	atk;					// 攻撃力
	public int	atk_frame;				// 攻撃速度
	public int	stan;					// スタン付与確率
	public int	atk_attr1;				// 追加ダメージタイプ1
	public int	atk_attr2;				// 追加ダメージタイプ2
	public int	atk_attr3;				// 追加ダメージタイプ3
	public int	atk_attr4;				// 追加ダメージタイプ4
	public int	atk_attr5;				// 追加ダメージタイプ5
	public int	reach;					// リーチ
	public int	target_num;				// 対象人数
	public int	cool_time;				// クールタイム
	public int	max_cool_time;			// クールタイム
	public int	kb_interval;			// ノックバック間隔
	public float cool_time_delta;		// クールタイム、デルタタイム
	public float cool_time_delta_max;	// クールタイム、デルタタイム
	public string strAtkFrame;			// 攻撃速度(スキル詳細用 文字列)
	public string strReach;				// 攻撃範囲(スキル詳細用 文字列)
	public string detail;				// 説明文
	public int viewAtk;					// 表示用攻撃力
	public int weapon_type;				// 武器タイプ
	public int se_type;					// 音声タイプ

	public PSkill() { }
	public PSkill(int m_skill_id, int skill_level) {
		
		// The master row for m_skill_id must exist, since its fields are read straight away.
		MSkill mSkill = NHSingletonMonoBehaviour<DataManager>.Instance.GetMSkill(m_skill_id);
		name			= mSkill.name;
		detail			= mSkill.detail;
		id				= mSkill.id;
		kind			= mSkill.kind;
		skill_sp		= mSkill.skill_sp;
		level			= skill_level;

		atk_frame		= mSkill.atk_frame;
		// Each band limit is offset by 64 frames: 144 or less is very fast, up to 168 fast, up to
		// 192 normal, up to 216 slow, and anything above is very slow; e.g. 150 is fast.
		if (atk_frame <= (80 + 64)) {
			strAtkFrame = Define.DETAIL_ATK_VERY_FAST;
		} else if (atk_frame <= (104 + 64)) {
			strAtkFrame = Define.DETAIL_ATK_FAST;
		} else if (atk_frame <= (128 + 64)) {
			strAtkFrame = Define.DETAIL_ATK_NORMAL;
		} else if (atk_frame <= (152 + 64)) {
			strAtkFrame = Define.DETAIL_ATK_SLOW;
		} else {
			strAtkFrame = Define.DETAIL_ATK_VERY_SLOW;
		}
		
		// Level 10 uses max_atk exactly; other levels step linearly in ninths, e.g. atk 100 and
		// max_atk 190 at level 4 give 100 + (int)(90 / 9.0 * 3) = 130.
		if (level == 10) {
			atk = mSkill.max_atk;
		} else {
			atk = mSkill.atk + (int)((mSkill.max_atk - mSkill.atk) / 9.0f * (level - 1));
		}
		
		stan			= mSkill.stan;
		atk_attr1		= mSkill.atk_attr1;
		atk_attr2		= mSkill.atk_attr2;
		atk_attr3		= mSkill.atk_attr3;
		atk_attr4		= mSkill.atk_attr4;
		atk_attr5		= mSkill.atk_attr5;
		reach			= mSkill.reach;
		target_num		= mSkill.target_num;
		cool_time		= 0;
		max_cool_time	= mSkill.cool_time;
		cool_time_delta = 0.0f;
		cool_time_delta_max = mSkill.cool_time / Define.APP_FPS;
		kb_interval		= mSkill.kb_interval;
		// Reach bands: 150 or less is short, up to 250 normal, up to 350 long, and beyond that the
		// highest band.
		if (reach <= 150) {
			strReach	= Define.DETAIL_REACH_SHORT;
		} else if (reach <= 250) {
			strReach	= Define.DETAIL_REACH_NORMAL;
		} else if (reach <= 350) {
			strReach	= Define.DETAIL_REACH_LONG;
		} else {
			strReach	= Define.DETAIL_REACH_HILONG;
		}

		// hit_num multiplies the per-hit attack for display only, truncated to int; atk itself
		// stays per hit.
		viewAtk			= (int)(atk * mSkill.hit_num);

		weapon_type		= mSkill.weapon_type;

		se_type			= mSkill.se_type;
	}
}
