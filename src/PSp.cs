using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Special gauge: current sp capped by the level's max_sp, rising through levels read from the MSp
/// master list.
/// </summary>
public class PSp {

	public int level;
	public int sp;
	public int max_sp;
	public int need_cost;
	public int add_sp;
	public int maxLevel = 11;

	List<MSp>	mSpList;

	/// <summary>
	/// Starts at level 1 with bonusSP as the opening gauge, which is not clamped to max_sp here.
	/// </summary>
	public PSp(int bonusSP) {
		InitMSpList();

		MSp mSp = GetMsp(1);
		level = mSp.level;
		sp = bonusSP;
		need_cost = mSp.need_cost;
		add_sp = mSp.add_sp;
		max_sp = mSp.max_sp;
	}
	
	private void InitMSpList() {
		mSpList = NHSingletonMonoBehaviour<DataManager>.Instance.GetMSpList();
	}

	/// <summary>
	/// SP追加
	/// </summary>
	public void AddSp() {
		// Adds the level's per-tick gain and clamps to the cap.
		sp += add_sp;
		if (sp >= max_sp)
			sp = max_sp;
	}

	/// <summary>
	/// ボーナスSPの追加
	/// </summary>
	/// <param name="bonusSp">Bonus sp.</param>
	public void AddBonusSp(int bonusSp) {
		sp += bonusSp;
		if (sp >= max_sp)
			sp = max_sp;
	}

	/// <summary>
	/// SP消費
	/// バトル画面のみ使用(バトルで必殺技使用でSP消費)
	/// </summary>
	/// <param name="useSp">Use sp.</param>
	public bool UseSp(int useSp) {
		// A request larger than the gauge fails and leaves sp untouched.
		if (sp < useSp) {
			return false;
		}

		sp -= useSp;
		if (sp < 0)
			sp = 0;
		return true;
	}

	/// <summary>
	/// レベルアップ
	/// </summary>
	public void LevelUp() {

		// Level 11 is the cap; GetMsp(level + 1) would find no row above it.
		if (level == maxLevel) {
			return;
		}

		if (CheckLevelUp()) {
			MSp mSp = GetMsp(level + 1);

			// The cost of the current level is paid before the next level's values replace it.
			UseSp(need_cost);
			
			level = mSp.level;
			need_cost = mSp.need_cost;
			add_sp = mSp.add_sp;
			max_sp = mSp.max_sp;
		}
	}

	/// <summary>
	/// レベルアップできるか判定
	/// </summary>
	/// <returns><c>true</c>, if level up was checked, <c>false</c> otherwise.</returns>
	public bool CheckLevelUp() {
		if (level == maxLevel) {
			return false;
		}

		if (sp >= need_cost) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// 指定レベルのMSpを取得
	/// </summary>
	/// <returns>The msp.</returns>
	/// <param name="level">Level.</param>
	private MSp GetMsp(int level) {
		// Returns null when no row has that level.
		return mSpList.Find(x => x.level == level);
	}

	/// <summary>
	/// テスト用に最大まで上げて回復
	/// </summary>
	public void SetMaxSP() {
		// Jumps straight to level 11 and fills the gauge to that level's cap.
		MSp mSp = GetMsp(11);
		
		level = mSp.level;
		need_cost = mSp.need_cost;
		add_sp = mSp.add_sp;
		max_sp = mSp.max_sp;

		// ステータスのMAX回復
		sp = mSp.max_sp;
	}
}
