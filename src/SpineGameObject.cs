/*
 * Base for objects that render a Spine skeleton. It holds the SkeletonAnimation, the MOTION_STATE
 * that battle logic reads and writes, and helpers that play, queue, pause and time animations on
 * track 0. Awake finds or adds a SpineBuilder. CreateSpineGameObject or CreateSpineEffect then
 * builds the skeleton from the downloaded contents for an id. For characters it also hooks an End
 * handler that advances state when attack, special or damage animations finish. The Is predicates
 * group states: IsDeath counts RETREAT, STANDBY, DEATH and KNOCKBACK_OUT as out of play, and
 * IsCanTarget also excludes KNOCKBACK.
 */
using UnityEngine;
using Spine;

/// <summary>
/// Spineアニメーションを持つゲームオブジェクト
/// </summary>
public class SpineGameObject : NorveRio.NHGameObject {
	public enum MOTION_STATE {
		// 待機（スポーン状態）
		WAIT,
		// 進行
		RUN,
		// 攻撃
		ATTACK,
		// 攻撃（待機モーション中）
		ATTACK_WAIT,
		// 必殺
		SPATTACK,
		// 退場
		RETREAT,
		// 待機状態（HPがゼロのプレイヤーが表示される状態）
		STANDBY,
		// ノックバック中
		KNOCKBACK,
		// ノックバックによる退場
		KNOCKBACK_OUT,
		// 死亡
		DEATH,
		// 勝利
		WIN,
	}
	
	/// <summary>
	/// シェーダー
	/// </summary>
	public Shader shader;

	/// <summary>
	/// SpineBuilderスクリプト取得用
	/// </summary>
	SpineBuilder mSpineBuilder;
	
	/// <summary>
	/// Spineスクリプト取得用
	/// </summary>
	public SkeletonAnimation mSkeletonAnimation;
	
	/// <summary>
	/// スキン＆アニメーション用フラグ
	/// </summary>
	public MOTION_STATE state;
	
	private static Spine.AnimationState.StartEndDelegate aml;

	/// <summary>
	/// Sets the event.
	/// </summary>
	private void SetEvent() {
		// Runs whenever an animation ends, and does nothing while IsDeath is true. ATTACK becomes
		// ATTACK_WAIT after 3_attack. SPATTACK after 4_spattack and KNOCKBACK after 5_damage both
		// return to WAIT. Every other end leaves the state as it is.
		this.mSkeletonAnimation.state.End += (Spine.AnimationState state, int trackIndex) => {
			if(!this.IsDeath()){
				// 攻撃完了モーションを攻撃待機状態へ移行
				if(this.state == MOTION_STATE.ATTACK && state.GetCurrent(trackIndex).ToString() == "3_attack")
				{
					this.state = MOTION_STATE.ATTACK_WAIT;
				}
				// 必殺モーションは待機状態へ移行
				else if((this.state == MOTION_STATE.SPATTACK && state.GetCurrent(trackIndex).ToString() == "4_spattack")
					|| (this.state == MOTION_STATE.KNOCKBACK && state.GetCurrent(trackIndex).ToString() == "5_damage")) {
					this.state = MOTION_STATE.WAIT;
				}
			}
		};
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake() {
		// Reuses an existing SpineBuilder or adds one, so the Create methods always have a
		// builder.
		if( this.GetComponent<SpineBuilder> () == null )  {
			 this.mSpineBuilder = this.gameObject.AddComponent<SpineBuilder> ();
		}
		else {
			this.mSpineBuilder = this.GetComponent<SpineBuilder> ();
		}

		// This can be null here; the Create methods assign the built skeleton later.
		this.mSkeletonAnimation = this.GetComponent<SkeletonAnimation>();
	}
	
	/// <summary>
	/// SpineGameObjectを生成
	/// </summary>
	public void CreateSpineGameObject(string chara_id, float scale, string defaltSkinName, string defaultMotionName){
		// Every builder setting has to be in place before CreateSkeletonAnimation reads them.
		this.mSpineBuilder.spineDirName = chara_id;
		this.mSpineBuilder.scale = scale;
		this.mSpineBuilder.defaultSkinName = defaltSkinName;
		this.mSpineBuilder.defaultMotionName = defaultMotionName;
		this.mSpineBuilder.shader = this.shader;
		
		// マスタからリソースファイルを抽出する
		MDownloadContents mdc = NHSingletonMonoBehaviour<DataManager>.Instance.GetMDownloadContents(chara_id);
		this.mSkeletonAnimation = this.mSpineBuilder.CreateSkeletonAnimation(mdc);
		// Each call adds another End handler to the new skeleton's state.
		this.SetEvent();
	}

	/// <summary>
	/// Eファクト版SpineGameObjectを生成
	/// </summary>
	public void CreateSpineEffect(string effect_id, float scale, string defaltSkinName, string defaultMotionName){
		this.mSpineBuilder.spineDirName = effect_id;
		this.mSpineBuilder.scale = scale;
		this.mSpineBuilder.defaultSkinName = defaltSkinName;
		this.mSpineBuilder.defaultMotionName = defaultMotionName;
		this.mSpineBuilder.shader = this.shader;
		
		// マスタからリソースファイルを抽出する
		MDownloadContents mdc = NHSingletonMonoBehaviour<DataManager>.Instance.GetMDownloadContents(effect_id);
		this.mSkeletonAnimation = this.mSpineBuilder.CreateEffectSkeletonAnimation(mdc);
		// If the effect cannot be built, mSkeletonAnimation stays null. FindAnimation,
		// ResetAnimation and the duration helpers then return early, but Play, Add, Pause and
		// Resume would throw.
		if( this.mSkeletonAnimation == null ) {
			return;
		}
		this.mSkeletonAnimation.state.End += (Spine.AnimationState state, int trackIndex) => {
			// NO-OP
		};
	}

	/// <summary>
	/// 存在しているか「FindAnimation」。
	/// </summary>
	public bool FindAnimation(string name) {
		if (this.mSkeletonAnimation == null) {
			return false;
		}
		// Looks the name up in the skeleton data, not in what is playing, so any animation the
		// asset defines counts.
		if( this.mSkeletonAnimation.skeletonDataAsset.GetSkeletonData(true).FindAnimation(name) != null) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// アニメーション全体の秒数を返します。
	/// </summary>
	/// <returns>The animation duration.</returns>
	/// <param name="name">Name.</param>
	public float FindAnimationDuration(string name) {
		Spine.Animation anim = this.mSkeletonAnimation.skeletonDataAsset.GetSkeletonData(true).FindAnimation(name);
		if (anim != null) {
			return anim.Duration;
		}
		// An unknown name gives 0, so a SpAttack coroutine using it would fire on the next frame.
		return 0;
	}

	/// <summary>
	/// アニメーションを再生「PlayAnimation」。
	/// </summary>
	public void PlayAnimation(string name, bool is_loop) {
		if (!this.FindAnimation(name)) {
			return;
		}
		// Unknown names are ignored silently, so a caller's state change can happen while the
		// previous animation keeps playing.
		this.mSkeletonAnimation.state.SetAnimation(0, name , is_loop);
	}
	
	/// <summary>
	/// Resets the animation.
	/// </summary>
	public void ResetAnimation() {
		if(this.mSkeletonAnimation != null) {
			this.mSkeletonAnimation.Reset();
		}
	}
	
	/// <summary>
	/// アニメーションを登録「AddAnimation」。
	/// </summary>
	public void AddAnimation(string name, bool is_loop) {
		// Without an existence check, the animation is queued with delay 0 after the current entry
		// on track 0.
		this.mSkeletonAnimation.state.AddAnimation (0, name, is_loop, 0);
	}

	/// <summary>
	/// 再生中のアニメーション取得
	/// </summary>
	public string GetNowAnimation(){
		return this.mSkeletonAnimation.AnimationName;
	}

	/// <summary>
	/// Pauses the animation.
	/// </summary>
	public void PauseAnimation() {
		// Resume sets timeScale to 1, not to a value saved before the pause.
		this.mSkeletonAnimation.timeScale = 0;
	}
	
	/// <summary>
	/// Resumes the animation.
	/// </summary>
	public void ResumeAnimation() {
		this.mSkeletonAnimation.timeScale = 1;
	}
	
	/// <summary>
	/// 射程圏内チェックに使用するモーションかどうか
	/// </summary>
	public bool IsCanAttackMotionForReach(){
		// 待機中ならOK
		if(this.state == MOTION_STATE.WAIT){
			// Only WAIT and RUN allow a reach check to start an attack.
			return true;
		}
		// 実行中ならOK
		if(this.state == MOTION_STATE.RUN){
			return true;
		}
		return false;
	}

	/// <summary>
	/// ターゲットになるかどうか
	/// </summary>
	public bool IsCanTarget(){
		if(this.state == MOTION_STATE.RETREAT){
			// KNOCKBACK is untargetable here but does not count as dead in IsDeath.
			return false;
		}
		if(this.state == MOTION_STATE.STANDBY){
			return false;
		}
		if(this.state == MOTION_STATE.DEATH){
			return false;
		}
		if(this.state == MOTION_STATE.KNOCKBACK){
			return false;
		}
		if(this.state == MOTION_STATE.KNOCKBACK_OUT){
			return false;
		}
		return true;
	}

	/// <summary>
	/// 待機状態かチェックする（= 通常攻撃を開始できるか）
	/// </summary>
	public bool IsWait(){
		// 待機中ならOK
		if(this.state == MOTION_STATE.WAIT){
			return true;
		}
		return false;
	}

	/// <summary>
	/// 攻撃（待機）状態かチェック
	/// </summary>
	public bool IsAttackWait(){
		if(this.state == MOTION_STATE.ATTACK_WAIT){
			return true;
		}
		return false;
	}

	/// <summary>
	/// 攻撃状態かチェックをする（= 待機モーションかどうか）
	/// </summary>
	public bool IsAttack(){
		if(this.state == MOTION_STATE.ATTACK){
			return true;
		}
		return false;
	}

	/// <summary>
	/// 死亡状態かチェックする（必殺中・退場時はスルー）
	/// </summary>
	public bool IsDeath(){
		if(this.state == MOTION_STATE.RETREAT){
			return true;
		}
		if(this.state == MOTION_STATE.STANDBY){
			return true;
		}
		if(this.state == MOTION_STATE.DEATH){
			return true;
		}
		if(this.state == MOTION_STATE.KNOCKBACK_OUT){
			return true;
		}
		return false;
	}
	/// <summary>
	/// 退場中かチェックする
	/// </summary>
	public bool IsRetreat(){
		if(this.state == MOTION_STATE.RETREAT){
			return true;
		}
		return false;
	}

	/// <summary>
	/// ノックバック中かチェックする
	/// </summary>
	public bool IsKnockBack(){
		if(this.state == MOTION_STATE.KNOCKBACK){
			return true;
		}
		if(this.state == MOTION_STATE.KNOCKBACK_OUT){
			return true;
		}
		return false;
	}
	/// <summary>
	/// 必殺中かチェックをする
	/// </summary>
	public bool IsSPAttack(){
		if(this.state == MOTION_STATE.SPATTACK){
			return true;
		}
		return false;
	}

	/// <summary>
	/// ノックバックによる退場中かチェックをする
	/// </summary>
	public bool ISKnockBackOut(){
		if(this.state == MOTION_STATE.KNOCKBACK_OUT){
			return true;
		}
		return false;
	}

	/// <summary>
	/// Sets the destroy duration.
	/// </summary>
	public void SetDestroyDuration(){
		float wait = 0F;
		if(this.mSkeletonAnimation != null){
			// Uses the first animation in the skeleton data, whatever is playing. Without a
			// skeleton it logs and destroys at once, because wait stays 0.
			wait = this.mSkeletonAnimation.skeletonDataAsset.GetAnimationStateData().skeletonData.animations[0].duration;
		}
		else{
			Debug.LogError(this.gameObject.name + " 未実装");
		}
		
		Destroy(this.gameObject, wait);
	}

	/// <summary>
	/// Gets the motion duration.
	/// </summary>
	public float GetMotionDuration(string name){
		float wait = 0F;
		if(this.mSkeletonAnimation != null){

			// A name lookup with no match leaves the duration at 0.
			Spine.Animation anim = this.mSkeletonAnimation.skeletonDataAsset.GetAnimationStateData().skeletonData.animations.Find(
				x => x.name == name);
			if(anim != null){
				wait = anim.duration;
			}
		}
		return wait;
	}

	/// <summary>
	/// リセットスケルトン
	/// </summary>
	public void ResetSkeleton(){
		if(this.mSkeletonAnimation != null){
			// The component is removed immediately. Unity's overloaded equality then makes
			// mSkeletonAnimation compare equal to null, so the null-checked helpers skip it.
			DestroyImmediate(this.GetComponent<SkeletonAnimation>());
			Resources.UnloadUnusedAssets();
		}
	}
}
