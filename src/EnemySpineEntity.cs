/*
 * Drives one enemy or boss on the battle field. Init binds the entity to its PEnemy data and
 * subscribes Event to the skeleton's animation events. The motion methods then set state, play
 * Spine animations and tween the object's local X with iTween. Incoming damage goes through
 * SetDamage, which lowers life, builds knockback and then calls SetDeath or SetKB. SetKB does not
 * move the enemy: it chooses knockback or knock-out and raises kbListener or kbOutListener with
 * the interval, and the movement itself lives in KnockBack and KnockBackOut. When the SetDeath
 * tween completes it triggers OnDeath, which raises deathListener.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// CharaEntity.
/// </summary>
public class EnemySpineEntity : AbsSpineEntity {

	/// <summary>
	/// The p enemy.
	/// </summary>
	public PEnemy pEnemy;

	/// <summary>
	/// The islast spurt sended.
	/// </summary>
	private bool islastSpurtSended;

	/// <summary>
	/// Occurs when hit listener.
	/// </summary>
	public event HitListener hitListener;

	/// <summary>
	/// The last spurt listener.
	/// </summary>
	public event LastSpurtListener lastSpurtListener;

	/// <summary>
	/// Occurs when kb listener.
	/// </summary>
	public event KBListener kbListener;

	/// <summary>
	/// Occurs when death listener.
	/// </summary>
	public event DeathListener deathListener;

	/// <summary>
	/// Occurs when kb out listener.
	/// </summary>
	public event KBOutListener kbOutListener;


	/// <summary>
	/// Init the specified pData.
	/// </summary>
	/// <param name="pData">p data.</param>
	public override void Init(PBaseChara pData){
		// タイプ
		this.entity_type = EntityType.ENEMY;
	
		// Subscribes Event to the skeleton's animation events, so mSkeletonAnimation must already
		// be built when Init runs; a null skeleton throws here.
		this.mSkeletonAnimation.state.Event += Event;
		this.pData = pData;
		// pData is expected to be a PEnemy: the as-cast yields null otherwise, and Run, CheckReach
		// and SetDamage read pEnemy directly.
		this.pEnemy = pData as PEnemy;
		// isOther is fixed to true for enemies and is passed on to the hit effects shown in
		// ExecAttack.
		this.isOther = true;
		// Calls ShowHitEffect once for the skill's weapon type and once for the normal one, so
		// pData.pSkill must be non-null at Init.
		NHSingletonMonoBehaviour<EffectPoolManager>.Instance.ShowHitEffect(this.gameObject, this.pData.pSkill.weapon_type, this.isOther);
		NHSingletonMonoBehaviour<EffectPoolManager>.Instance.ShowHitEffect(this.gameObject, this.pData.weapon_type, this.isOther);
	}

	private void Update(){
	}
   	
	/// <summary>
	/// Must run after Init, because Init sets entity_type back to ENEMY. BOSS changes the se1
	/// sound, stops knockback build-up in SetDamage, enables the last-spurt event and selects the
	/// boss death sound.
	/// </summary>
	public void SetBoss(){
		this.entity_type = EntityType.BOSS;
	}

	/// <summary>
	/// Event the specified state, trackIndex and e.
	/// </summary>
	/// <param name="state">State.</param>
	/// <param name="trackIndex">Track index.</param>
	/// <param name="e">E.</param>
	public override void Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		// Event names are compared through ToString. Names other than se1, hit, sp_effect_1 and
		// sp_effect_2 are ignored.
		if (e.ToString() == "se1"){
			if(this.state == MOTION_STATE.SPATTACK){
				// During a special attack the skill's sound type plays. Otherwise a boss plays its
				// own se_type and a regular enemy plays the shared damage sound.
				BattleSEUtil.PlayHitSE(this.pData.pSkill.se_type);
			}
			else{
				if(this.entity_type == EntityType.BOSS){
					BattleSEUtil.PlayHitSE(this.pData.se_type);
				}
				else{
					SoundManager.Instance.PlaySE(SoundDefine.SE_AT_DAMAGE, true);
				}
			}
		}
		else if (e.ToString() == "hit"){
			// hitListener receives true only while the state is SPATTACK, so listeners can tell
			// skill hits from normal ones.
			if (this.hitListener != null){
				if(this.state == MOTION_STATE.SPATTACK){
					this.hitListener(this.gameObject, true);
				}
				else{
					this.hitListener(this.gameObject, false);
				}
			}
		}
		else if (e.ToString() == "sp_effect_1"){
			// sp_effect_1 and sp_effect_2 differ only in the last argument to ShowSPEffect. The
			// third argument is a literal true rather than isOther.
			NHSingletonMonoBehaviour<EffectPoolManager>.Instance.ShowSPEffect(this.gameObject, this.pData.m_skill_id, true, false);
		}
		else if (e.ToString() == "sp_effect_2"){
			NHSingletonMonoBehaviour<EffectPoolManager>.Instance.ShowSPEffect(this.gameObject, this.pData.m_skill_id, true, true);
		}
	}

	/// <summary>
	/// フィールドにスポーンした時（待機）
	/// </summary>
	public override void Wait(){
		// 待機に戻す
		this.state = MOTION_STATE.WAIT;
		// 移動を止める
		iTween.Stop(this.gameObject);
		// AddAnimation queues the wait loop after the current track-0 animation instead of cutting
		// it off.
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
		// PlayAnimation replaces the current track-0 animation immediately, unlike the queued
		// AddAnimation.
		this.PlayAnimation("2_run", true);

		Hashtable arg = new Hashtable ();
		// スキンごとでスプライトの位置が調整されているため、すべて横位置が一緒にです。
		// そのため、-15000にしています。
		arg.Add(iTweenKey.X, -15000);
		arg.Add (iTweenKey.EASE_TYPE, iTween.EaseType.linear);
		// With SPEED rather than TIME, iTween derives the duration from the distance, so spd is a
		// speed. The tween heads left until iTween.Stop in Wait, Attack or SpAttack halts it.
		arg.Add (iTweenKey.SPEED, this.pEnemy.spd);
		arg.Add (iTweenKey.IS_LOCAL, true);
		iTween.MoveTo (this.gameObject, arg);
	}

	/// <summary>
	/// ノックバック
	/// </summary>
	public override void KnockBack(int kb_interval){
		this.state = MOTION_STATE.KNOCKBACK;
		// Clearing now_kb restarts the knockback build-up that SetDamage adds to.
		this.pEnemy.now_kb = 0;
		
		this.PlayAnimation("5_damage", false);
		this.AddAnimation("1_wait", true);
		
		// 現在位置にノックバック間隔を足して移動
		float pos_x = this.transform.localPosition.x + (kb_interval * Define.BATTLE_FIELD_DOT);
		
		// Moves right, opposite to Run, over a fixed 0.5 seconds. For example, if BATTLE_FIELD_DOT
		// were 10 and kb_interval 30, the enemy would slide 300 units right.
		Hashtable arg = new Hashtable ();
		arg.Add (iTweenKey.X, pos_x);
		arg.Add (iTweenKey.EASE_TYPE, iTween.EaseType.linear);
		arg.Add (iTweenKey.TIME, 0.5f);
		arg.Add (iTweenKey.IS_LOCAL, true);
		iTween.MoveTo (this.gameObject, arg);
		
		SoundManager.Instance.PlaySE(SoundDefine.SE_AT_KB, true);
		this.pData.ResetAtkFrameCount();
	}

	/// <summary>
	/// ノックバックアウト
	/// </summary>
	public override void KnockBackOut(int kb_interval){
		this.state = MOTION_STATE.KNOCKBACK_OUT;
		this.pEnemy.now_kb = 0;
		// kb_out_time starts at BATTLE_KB_OUT_TIME on every knock-out.
		this.pEnemy.kb_out_time = Define.BATTLE_KB_OUT_TIME;
		
		this.PlayAnimation("5_damage", false);
		this.AddAnimation("1_wait", true);
		
		// 現在位置から画面外へ移動
		float pos_x = this.transform.localPosition.x;
		// The target ignores kb_interval. The enemy flies 3000 units right and up to local Y 3000
		// at speed 1200.
		pos_x += 3000F;
		
		Hashtable arg = new Hashtable ();
		arg.Add (iTweenKey.X, pos_x);
		arg.Add (iTweenKey.Y, 3000);
		arg.Add (iTweenKey.EASE_TYPE, iTween.EaseType.linear);
		arg.Add (iTweenKey.SPEED, 1200);
		arg.Add (iTweenKey.IS_LOCAL, true);
		iTween.MoveTo (this.gameObject, arg);
		
		SoundManager.Instance.PlaySE(SoundDefine.SE_KB, true);
		this.pData.ResetAtkFrameCount();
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
			// The early return while already SPATTACK keeps a second call from restarting the
			// animation and starting a second ExecSkill coroutine.
			return;
		}
		this.state = MOTION_STATE.SPATTACK;
		// 移動を止める
		iTween.Stop(this.gameObject);
		// 生成処理
		float wait = 0F;
		// Without a 4_spattack animation the special attack plays 3_attack instead. wait is the
		// length in seconds of whichever animation plays, so ExecSkill resets the cool time when
		// that animation ends.
		if(FindAnimation("4_spattack")){
			wait = FindAnimationDuration("4_spattack");
			PlayAnimation("4_spattack", false);
		}
		else{
			wait = FindAnimationDuration("3_attack");
			PlayAnimation("3_attack", false);
		}
		this.AddAnimation("1_wait", true);
		
		// The coroutine belongs to this MonoBehaviour. If the object is deactivated or destroyed
		// before the wait ends, SetCoolTimeMax is not called.
		this.StartCoroutine (this.ExecSkill (wait));
		this.pData.ResetAtkFrameCount();
	}

	private IEnumerator ExecSkill(float wait) {
		yield return new WaitForSeconds(wait);
		// 再度クールタイム計算
		pEnemy.SetCoolTimeMax();
	}

	/// <summary>
	/// 退場
	/// </summary>
	public override void Retreat(){
	}

	/// <summary>
	/// 状態復帰（キャラのみ）
	/// </summary>
	public override void Revive(bool is_se){
	}

	/// <summary>
	/// 待機場所に戻す（キャラのみ）
	/// </summary>
	public override void StandBy(){
	}

	/// <summary>
	/// 射程圏内？
	/// </summary>
	public override bool CheckReach(GameObject target, bool isSkill){
		// An inactive target is never in reach.
		if(!target.activeInHierarchy){
			return false;
		}

		float reach = 0F;
		if(isSkill){
			// スキル射程
			reach = Define.BATTLE_FIELD_DOT * pEnemy.pSkill.reach;
		}
		else{
			// 射程
			reach = Define.BATTLE_FIELD_DOT * pEnemy.reach;
		}

		// Enemies attack leftward: a target is in reach when its X is at least the enemy's X minus
		// reach. For example, at X 800 with a reach of 200 units, curX is 600, so targets at 600
		// and beyond pass, including any to the right.
		float curX = this.transform.localPosition.x - reach;
		if(curX <= target.transform.localPosition.x){
			return true;
		}
		return false;
	}

	/// <summary>
	/// 回復の射程圏内？
	/// </summary>
	/// <returns><c>true</c>, if heal reach was checked, <c>false</c> otherwise.</returns>
	public override bool CheckHealReach(GameObject target, bool isSkill){
		// Always true. ExecHeal in this class does nothing.
		return true;
	}

	/// <summary>
	/// 攻撃の実行
	/// </summary>
	/// <param name="isSkill">If set to <c>true</c> is skill.</param>
	public override void ExecAttack(bool isSkill){
		// targetList is cleared after the loop, so each attack call uses only the targets gathered
		// since the previous call. Null and inactive entries are skipped.
		foreach(GameObject target in targetList){
			if(target != null){
				if(!target.activeInHierarchy){
					continue;
				}
				// A target without CharaSpineEntity is treated as a pet. Targets for which IsDeath
				// is true (RETREAT, STANDBY, DEATH, KNOCKBACK_OUT) are skipped.
				CharaSpineEntity chara = target.GetComponent<CharaSpineEntity>();
				if(chara != null){
					if(chara.IsDeath()){
						continue;
					}
					DamageData dd = new DamageData(this.pEnemy, chara.pChara, isSkill);
					chara.SetDamage(dd);
				}
				else{
					PetSpineEntity pet = target.GetComponent<PetSpineEntity>();
					if(pet.IsDeath()){
						continue;
					}
					DamageData dd = new DamageData(this.pEnemy, pet.pPet, isSkill);
					pet.SetDamage(dd);
				}

				// The hit effect follows the attack kind: the skill's weapon type for skills, the
				// base weapon type otherwise.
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
	/// 回復の実行
	/// </summary>
	/// <param name="isSkill">If set to <c>true</c> is skill.</param>
	public override void ExecHeal(bool isSkill){
	}

	/// <summary>
	/// ダメージ（単体）
	/// </summary>
	/// <param name="dd">Dd.</param>
	public override void SetDamage(DamageData dd){
		// Life is lowered first, so the death check below sees the new value.
		this.pEnemy.SetDamage(dd.damage);
		// Only regular enemies gather stun into now_kb and call SetAse. A boss's now_kb is not
		// raised here.
		if(this.entity_type == EntityType.ENEMY){
			this.pEnemy.now_kb += dd.stan;
			this.SetAse();
		}
		if(dd.is_skill){
			this.ShowSkillDamageLabel(dd.damage, true);
		}
		else{
			this.ShowDamageLabel(dd.damage, true);
		}
		
		// Death takes precedence over knockback. When now_kb exceeds kb, the excess is added to
		// the interval: with kb 100, now_kb 130 and dd.kb_interval 5, SetKB receives 35.
		if(this.pEnemy.life <= 0){
			this.SetDeath();
		}
		else if(this.pEnemy.now_kb > this.pEnemy.kb){
			// This writes into dd itself, so the caller's DamageData keeps the enlarged interval.
			dd.kb_interval += (this.pEnemy.now_kb - this.pEnemy.kb);
			this.SetKB(dd.kb_interval);
		}

		// ラストスパート
		if(this.entity_type == EntityType.BOSS && this.pData.GetLifePer() < Define.BATTLE_LAST_SPURT && !this.islastSpurtSended){
			this.islastSpurtSended = true;
			if( this.lastSpurtListener != null ){
				this.lastSpurtListener();
			}
		}
	}

	/// <summary>
	/// 死亡にセットする
	/// </summary>
	public override void SetDeath(){
		// 必殺中は死なない
		if(this.IsSPAttack()){
			// During SPATTACK the call returns with state unchanged, even if life is already at or
			// below zero.
			return;
		}
		this.state = MOTION_STATE.DEATH;
		// Death uses a fixed slide of 150 field dots to the right over 0.5 seconds, like
		// KnockBack.
		int kb_interval = 150;
		
		// 現在位置にノックバック間隔を足して移動
		float pos_x = this.transform.localPosition.x + (kb_interval * Define.BATTLE_FIELD_DOT);
		
		this.PlayAnimation("5_damage", false);
		this.AddAnimation("1_wait", true);
		
		Hashtable arg = new Hashtable ();
		arg.Add (iTweenKey.X, pos_x);
		arg.Add (iTweenKey.EASE_TYPE, iTween.EaseType.linear);
		arg.Add (iTweenKey.TIME, 0.5f);
		arg.Add (iTweenKey.IS_LOCAL, true);
		// iTween sends OnDeath to this GameObject when the slide finishes, so the death sound and
		// deathListener come only after the movement. Stopping the tween earlier would skip them.
		arg.Add (iTweenKey.ON_COMPLETE_TARGET, this.gameObject);
		arg.Add (iTweenKey.ON_COMPLETE, "OnDeath");
		iTween.MoveTo (this.gameObject, arg);
	}

	/// <summary>
	/// 死亡（移動完了後）．
	/// </summary>
	private void OnDeath(){
		// 死亡時のSEをセットする
		if(this.entity_type == EntityType.BOSS){
			SoundManager.Instance.PlaySE(SoundDefine.SE_DEATH_BOSS, true);
		}
		else{
			SoundManager.Instance.PlaySE(SoundDefine.SE_DEATH_ZAKO, true);
		}

		// Listeners receive the enemy's GameObject after the death sound has started.
		if(this.deathListener != null){
			this.deathListener(this.gameObject);
		}
	}

	/// <summary>
	/// ノックバック状態にセットする
	/// </summary>
	public override void SetKB(int kb_interval){
		// 現在位置にノックバック間隔を足して確認
		float cur_x = this.transform.localPosition.x + (kb_interval * Define.BATTLE_FIELD_DOT);
		// Past the enemy spot X the knockback becomes a knock-out; kb_interval is scaled here by
		// field dots, as in KnockBack.
		if(AutoFocusCamera.GetEnemySpotX(false) < cur_x){
			// エネミー画面端チェック
			this.state = MOTION_STATE.KNOCKBACK_OUT;
			if(this.kbOutListener != null){
				this.kbOutListener(this.gameObject, kb_interval);
			}
		}
		else{
			// State is set before either listener runs, so IsCanTarget is already false inside the
			// handler.
			this.state = MOTION_STATE.KNOCKBACK;
			if(this.kbListener != null){
				this.kbListener(this.gameObject, kb_interval);
			}
		}
	}

	/// <summary>
	/// Execs the PVP attack.
	/// </summary>
	/// <param name="isSkill">If set to <c>true</c> is skill.</param>
	public override void ExecPVPAttack(bool isSkill){
	}

	/// <summary>
	/// The knockback listeners receive the interval after SetDamage has added any excess build-up.
	/// </summary>
	public delegate void DeathListener(GameObject deathEnemy);
	public delegate void HitListener(GameObject hitEnemy, bool isSkill);
	public delegate void KBListener(GameObject kbEnemy, int kb_interval);
	public delegate void KBOutListener(GameObject kbEnemy, int kb_interval);
	public delegate void LastSpurtListener();
}
