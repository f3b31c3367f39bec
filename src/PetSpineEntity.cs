/*
 * Drives a summoned pet that can fight on either side; isOther chooses the direction for running,
 * retreating, reach checks and the standby X. Init binds the pet to PPet data and animation
 * events, and hits, heals and the end of a special attack are reported to listeners. The knockback
 * overrides are empty, and SetDamage is ignored during a special attack. Dying sets RETREAT and
 * raises deathListener. While in RETREAT, Update waits until the object leaves the camera, then
 * calls StandBy. StandBy resets the pet's data, parks it, deactivates it and raises
 * revivalListener; Revive later reactivates it and returns it to WAIT.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// PetEntity.
/// </summary>
public class PetSpineEntity : AbsSpineEntity {
	
	/// <summary>
	/// The pet.
	/// </summary>
	public PPet pPet;

	/// <summary>
	/// Occurs when hit listener.
	/// </summary>
	public event HitListener hitListener;

	/// <summary>
	/// Occurs when heal listener.
	/// </summary>
	public event HealListener healListener;

	/// <summary>
	/// Occurs when kb listener.
	/// </summary>
	public event KBListener kbListener;

	/// <summary>
	/// Occurs when death listener.
	/// </summary>
	public event DeathListener deathListener;

	/// <summary>
	/// Occurs when revival listener.
	/// </summary>
	public event RevivalListener revivalListener;

	/// <summary>
	/// Occurs when skill end listener.
	/// </summary>
	public event SkillEndListener skillEndListener;

	public override void Init(PBaseChara pData){
		// タイプ
		this.entity_type = EntityType.PET;
		
		this.mSkeletonAnimation.state.Event += Event;
		this.pData = pData;
		// pData is expected to be a PPet. Most methods read pPet directly.
		this.pPet = pData as PPet;
	}
	
	/// <summary>
	/// Event the specified state, trackIndex and e.
	/// </summary>
	/// <param name="state">State.</param>
	/// <param name="trackIndex">Track index.</param>
	/// <param name="e">E.</param>
	public override void Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		if (e.ToString() == "se1"){
			if(this.state == MOTION_STATE.SPATTACK){
				BattleSEUtil.PlayHitSE(this.pPet.pSkill.se_type);
			}
			else{
				// A pet always uses its own or its skill's sound type; there is no shared fallback
				// sound.
				BattleSEUtil.PlayHitSE(this.pPet.se_type);
			}
		}
		else if (e.ToString() == "hit"){
			if (this.hitListener != null){
				if(this.state == MOTION_STATE.SPATTACK){
					this.hitListener(this.gameObject, true);
				}
				else{
					this.hitListener(this.gameObject, false);
				}
			}
		}
		else if (e.ToString() == "kaifuku"){
			// The kaifuku event raises healListener with the same SPATTACK flag that hit passes to
			// hitListener.
			if (this.healListener != null){
				if(this.state == MOTION_STATE.SPATTACK){
					this.healListener(this.gameObject, true);
				}
				else{
					this.healListener(this.gameObject, false);
				}
			}
		}
		else if (e.ToString() == "sp_effect_1"){
			// Unlike the enemy, the pet passes its own isOther to ShowSPEffect.
			NHSingletonMonoBehaviour<EffectPoolManager>.Instance.ShowSPEffect(this.gameObject, this.pData.m_skill_id, this.isOther, false);
		}
		else if (e.ToString() == "sp_effect_2"){
			NHSingletonMonoBehaviour<EffectPoolManager>.Instance.ShowSPEffect(this.gameObject, this.pData.m_skill_id, this.isOther, true);
		}
	}

	private void Update(){
		// Checked every frame: a pet in RETREAT goes to standby once it is out of the camera view.
		MOTION_STATE state = this.state;
		
		switch(state) {
		case MOTION_STATE.RETREAT:
			if(AutoFocusCamera.CheckOutOfCamera(this.gameObject)){
				this.StandBy();
			}
			break;
		}
	}

	/// <summary>
	/// フィールドにスポーンした時（待機）
	/// </summary>
	public override void Wait(){
		// 退場モーション中はスルー
		if(this.IsRetreat()){
			// While RETREAT, Wait does nothing, so Revive cannot pull a retreating pet back into
			// WAIT.
			return;
		}
		// 待機に戻す
		this.state = MOTION_STATE.WAIT;
		// 移動を止める
		iTween.Stop(this.gameObject);
		this.AddAnimation("1_wait", true);
	}
	
	/// <summary>
	/// 進む
	/// </summary>
	public override void Run(){
		// スポーン状態は除外
		if(this.IsDeath()){
			return;
		}
		this.state = MOTION_STATE.RUN;
		this.PlayAnimation("2_run", true);
		
		Hashtable arg = new Hashtable ();
		// The other side runs left toward -15000 and the own side runs right toward 15000, at
		// pPet.spd.
		if(this.isOther){
			arg.Add (iTweenKey.X, -15000);
		}
		else{
			arg.Add (iTweenKey.X, 15000);
		}
		arg.Add (iTweenKey.EASE_TYPE, iTween.EaseType.linear);
		arg.Add (iTweenKey.SPEED, this.pPet.spd);
		arg.Add (iTweenKey.IS_LOCAL, true);
		iTween.MoveTo (this.gameObject, arg);
	}

	/// <summary>
	/// 攻撃
	/// </summary>
	public override void Attack(){
		// スポーン状態は除外
		if(this.IsDeath()){
			return;
		}
		this.state = MOTION_STATE.ATTACK;
		// 移動を止める
		iTween.Stop(this.gameObject);
		this.PlayAnimation("3_attack", false);
		this.AddAnimation("1_wait", true);
	}
	
	/// <summary>
	/// 必殺
	/// </summary>
	public override void SpAttack(){
		// スポーン状態は除外
		if(this.IsDeath()){
			return;
		}
		// 必殺中は必殺しない
		if(this.IsSPAttack()){
			return;
		}
		this.state = MOTION_STATE.SPATTACK;
		// 移動を止める
		iTween.Stop(this.gameObject);
		
		// エフェクト生成処理 & 退場アニメーション
		float wait = 0F;
		// Falls back to 3_attack when the skeleton has no 4_spattack. The chosen animation's
		// length sets the coroutine's delay.
		if(FindAnimation("4_spattack")){
			wait = FindAnimationDuration("4_spattack");
			PlayAnimation("4_spattack", false);
		}
		else{
			wait = FindAnimationDuration("3_attack");
			PlayAnimation("3_attack", false);
		}
		this.AddAnimation("1_wait", true);
		
		// After that delay, ExecSkillToDeath only raises skillEndListener. Sending the pet to
		// standby happens in SkillToDeath.
		this.StartCoroutine (this.ExecSkillToDeath (wait));
		this.pData.ResetAtkFrameCount();
	}

	private IEnumerator ExecSkillToDeath(float wait) {
		yield return new WaitForSeconds(wait);
		if(this.skillEndListener != null){
			this.skillEndListener(this.gameObject);
		}
	}

	/// <summary>
	/// 必殺からの待機場所に戻す（キャラのみ）
	/// </summary>
	public void SkillToDeath(){
		// Shows the death effect, then StandBy deactivates the pet.
		NHSingletonMonoBehaviour<EffectPoolManager>.Instance.ShowDeathEffect(this.gameObject);
		this.StandBy();
	}

	/// <summary>
	/// 退場
	/// </summary>
	public override void Retreat(){
		this.state = MOTION_STATE.RETREAT;
		this.PlayAnimation("2_run", true);

		Vector3 scale = this.transform.localScale;
		// Negating X scale turns the sprite to face the way it retreats. StandBy restores a
		// positive X scale with Mathf.Abs.
		this.SetScale (this.gameObject, -scale.x, scale.y, scale.z);
		
		Hashtable arg = new Hashtable ();
		// The retreat direction is the opposite of Run for the same side.
		if(this.isOther){
			arg.Add (iTweenKey.X, 15000);
		}
		else{
			arg.Add (iTweenKey.X, -15000);
		}
		arg.Add (iTweenKey.EASE_TYPE, iTween.EaseType.linear);
		arg.Add (iTweenKey.SPEED, this.pPet.spd);
		arg.Add (iTweenKey.IS_LOCAL, true);
		iTween.MoveTo (this.gameObject, arg);

		this.pData.ResetAtkFrameCount();
	}

	/// <summary>
	/// 射程圏内？
	/// </summary>
	public override bool CheckReach(GameObject target, bool isSkill){
		if(!target.activeInHierarchy){
			return false;
		}

		float reach = 0F;
		if(isSkill){
			// スキル射程
			reach = Define.BATTLE_FIELD_DOT * this.pPet.pSkill.reach;
		}
		else{
			// 射程
			reach = Define.BATTLE_FIELD_DOT * this.pPet.reach;
		}
		
		// The other side looks left and passes when X minus reach is at most the target's X. The
		// own side looks right and passes when X plus reach is at least the target's X. For
		// example, an own pet at 100 with a reach of 50 units reaches a target at 140.
		float curX = 0F;
		if(this.isOther){
			curX = this.transform.localPosition.x - reach;
			if(curX <= target.transform.localPosition.x){
				return true;
			}
		}
		else{
			curX = this.transform.localPosition.x + reach;
			if(curX >= target.transform.localPosition.x){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 回復の射程圏内？
	/// </summary>
	/// <returns><c>true</c>, if heal reach was checked, <c>false</c> otherwise.</returns>
	public override bool CheckHealReach(GameObject target, bool isSkill){
		if(!target.activeInHierarchy){
			return false;
		}

		float reach = 0F;
		if(isSkill){
			// スキル射程
			reach = Define.BATTLE_FIELD_DOT * this.pPet.pSkill.reach;
		}
		else{
			// 射程
			reach = Define.BATTLE_FIELD_DOT * this.pPet.reach;
		}
		
		// Healing uses a window on both sides. In the else branch the names maxX and minX swap
		// roles, but both branches test X - reach <= target X <= X + reach. For example, X 100
		// with reach 30 covers targets from 70 to 130.
		float maxX = 0F;
		float minX = 0F;
		
		if(this.isOther){
			maxX = this.transform.localPosition.x + reach;
			minX = this.transform.localPosition.x - reach;
			if(maxX >= target.transform.localPosition.x){
				if(minX <= target.transform.localPosition.x){
					return true;
				}
			}
		}
		else{
			maxX = this.transform.localPosition.x - reach;
			minX = this.transform.localPosition.x + reach;
			if(maxX <= target.transform.localPosition.x){
				if(minX >= target.transform.localPosition.x){
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// ダメージ（単体）
	/// </summary>
	/// <param name="dd">Dd.</param>
	public override void SetDamage(DamageData dd){
		// 必殺中は死なない
		if(this.IsSPAttack()){
			// During SPATTACK the whole hit is dropped: life, labels and death are untouched.
			return;
		}
		this.pPet.SetDamage(dd.damage);
		if(dd.is_skill){
			this.ShowSkillDamageLabel(dd.damage, true);
		}
		else{
			this.ShowDamageLabel(dd.damage, true);
		}
		if(this.pPet.life <= 0){
			this.SetDeath();
		}
    }

	/// <summary>
	/// 死亡にセットする．
	/// </summary>
	public override void SetDeath(){
		// Only the state, the sound and the listener change here; no retreat tween starts. The
		// move to standby happens once Update finds the pet out of camera.
		this.state = MOTION_STATE.RETREAT;
		
		SoundManager.Instance.PlaySE(SoundDefine.SE_SUMMON_DEAD, true);
		
		if(this.deathListener != null){
			this.deathListener(this.gameObject);
		}
	}

	/// <summary>
	/// 待機場所に戻す．
	/// </summary>
	public override void StandBy(){
		// Restores the pet's data (cool times, revival flag, HealAll) before it is parked, so it
		// is ready for the next Revive.
		pPet.ResetCoolTime();
		pPet.ResetCoolTimeDelta();
		pPet.isRevival = false;
		pPet.HealAll();
		this.state = MOTION_STATE.STANDBY;
		
		// 座標を設定する
		Vector3 pos = gameObject.transform.localPosition;
		// Parks the pet at its side's standby X, keeping Y and Z.
		if(isOther){
			this.SetPosition(gameObject, Define.BATTLE_ONLINE_OTHER_POINT_X, pos.y, pos.z, true);
		}
		else{
			this.SetPosition(gameObject, Define.BATTLE_ONLINE_CHARA_POINT_X, pos.y, pos.z, true);
		}
		// Stopping tweens after the position is set keeps a running Run or Retreat tween from
		// moving the pet further.
		iTween.Stop(this.gameObject);
		this.AddAnimation("1_wait", true);

		Vector3 scale = this.transform.localScale;
		this.SetScale (this.gameObject, Mathf.Abs(scale.x), scale.y, scale.z);

		// The pet is deactivated before revivalListener runs, so reach checks and attack loops
		// skip it from then on.
		this.gameObject.SetActive(false);
		if(this.revivalListener != null){
			this.revivalListener(this.gameObject);
		}
	}

	/// <summary>
	/// 攻撃の実行
	/// </summary>
	/// <param name="isSkill">If set to <c>true</c> is skill.</param>
	public override void ExecAttack(bool isSkill){
		foreach(GameObject target in targetList){
			if(target != null){
				if(!target.activeInHierarchy){
					continue;
				}
				// In normal battle every target must carry EnemySpineEntity. Dead or knocked-out
				// enemies are skipped.
				EnemySpineEntity enemy = target.GetComponent<EnemySpineEntity>();
				if(enemy.IsDeath()){
					continue;
				}

				DamageData dd = new DamageData(this.pPet, enemy.pEnemy, isSkill);
				enemy.SetDamage(dd);
				
				if(isSkill){
					NHSingletonMonoBehaviour<EffectPoolManager>.Instance.ShowHitEffect(target, this.pData.pSkill.weapon_type, this.isOther);
				}
				else{
					NHSingletonMonoBehaviour<EffectPoolManager>.Instance.ShowHitEffect(target, this.pData.weapon_type, this.isOther);
				}
			}
		}
		targetList.Clear();
	}

	/// <summary>
	/// Execs the PVP attack.
	/// </summary>
	/// <param name="isSkill">If set to <c>true</c> is skill.</param>
	public override void ExecPVPAttack(bool isSkill){
		foreach(GameObject target in targetList){
			if(target != null){
				if(!target.activeInHierarchy){
					continue;
				}
				AbsSpineEntity enemy = target.GetComponent<AbsSpineEntity>();
				if(enemy.IsDeath()){
					continue;
				}

				// In PVP the damage is built against the target's base pData, and the hit effect
				// uses the normal weapon type even for skills.
				DamageData dd = new DamageData(this.pPet, enemy.pData, isSkill);
				enemy.SetDamage(dd);
				NHSingletonMonoBehaviour<EffectPoolManager>.Instance.ShowHitEffect(target, this.pData.weapon_type, this.isOther);
			}
		}
		targetList.Clear();
	}

	/// <summary>
	/// 回復の実行
	/// </summary>
	/// <param name="isSkill">If set to <c>true</c> is skill.</param>
	public override void ExecHeal(bool isSkill){
		// 攻撃力の決定
		int heal = 0;
		// The heal amount is the skill's atk or the base atk, plus Random.Range(0, 21), an integer
		// from 0 to 20. For example, atk 100 heals between 100 and 120, and every target gets the
		// same amount.
		if(isSkill){
			heal = this.pPet.pSkill.atk;
		}
		else{
			heal = this.pPet.atk;
		}
		// ばらけさせる
		heal += Random.Range(0, 21);
		
		// ターゲットを回復させる
		foreach(GameObject target in targetList){
			if(!target.activeInHierarchy){
				continue;
			}

			// Every heal target must carry CharaSpineEntity; there is no null check.
			CharaSpineEntity chara = target.GetComponent<CharaSpineEntity>();
			chara.pChara.Heal(heal);
			chara.ShowHealLabel(heal, isSkill);
			NHSingletonMonoBehaviour<EffectPoolManager>.Instance.ShowHitEffect(target, this.pData.weapon_type, this.isOther);
		}
	}

	/// <summary>
	/// 状態復帰
	/// </summary>
	public override void Revive(bool is_se){
		// The pet is activated first. From STANDBY, Wait then sets WAIT, stops tweens and queues
		// the wait loop.
		this.gameObject.SetActive(true);
		
		// 待機に戻す
		this.Wait();
	}

	/// <summary>
	/// 退路は確保されている
	/// </summary>
	public override void KnockBack(int kb_interval){
	}

	/// <summary>
	/// 退路は確保されている
	/// </summary>
	public override void KnockBackOut(int kb_interval){
	}

	/// <summary>
	/// 退路は確保されている
	/// </summary>
	public override void SetKB(int kb_interval){
	}

	/// <summary>
	/// Each listener receives the pet's GameObject; SkillEndListener fires at the end of the
	/// special-attack animation.
	/// </summary>
	public delegate void DeathListener(GameObject deathChara);
	public delegate void HealListener(GameObject healerChara, bool isSkill);
	public delegate void HitListener(GameObject hitChara, bool isSkill);
	public delegate void KBListener(GameObject kbChara, int kb_interval);
	public delegate void RevivalListener(GameObject revChara);
	public delegate void SkillEndListener(GameObject revChara);
}
