/*
 * Plays a character evolution result screen. Init fills the result labels, spawns the character's
 * Spine model and an effect pool manager, and starts AE_evol, whose frame 20 reveals the looping
 * background, the labels, the model and the level-up sound. A coroutine waits for the length of
 * motion Define.MOTIONS[3] and then opens a reward popup. Only after that popup's OK does the
 * screen's own OK button appear, and clicking it plays the fade-out and then destroys this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using NorveRio;

public class EvolDirection : NHGameObject {
	public GameObject layerNGUI;

	public UILabel lvUpDetailLabel;
	public UILabel lifeVLabel;
	public UILabel atkVLabel;
	public UIButton okButton;

	public GameObject layerAE;	//AE配置
	/*アニメーション関係*/
	public AfterEffectAnimation AE_evol;
	public AfterEffectAnimation AE_evol_title;
	public AfterEffectAnimation AE_lvup_evol_bg;
	
	public AfterEffectAnimation AE_evol_fadeout;
	/*アニメーション終*/

	public GameObject layerSpine;
	public GameObject charaSpineEntity;	// キャラクタ画像

	public delegate void MotionEndListener();
	/// <summary>
	/// Called from the reward popup's OK handler before the popup is destroyed; it may be left
	/// null.
	/// </summary>
	public MotionEndListener endlistener;

	public GameObject getRewardPopUp;
	/// <summary>
	/// True from popup creation until its OK click; ShowAwakeCor polls it once per frame.
	/// </summary>
	private bool isPopUp = false;

	private GetReward reward;

	// Use this for initialization
	void Start () {

	}

	public void Init(PChara pChara, GetReward reward) {
		this.reward = reward;
		layerNGUI.SetActive(true);

		lvUpDetailLabel.text = "[" + pChara.prefix + "]" + pChara.name + Define.STR_EVOL_FINISH;
		lifeVLabel.text = pChara.maxLife.ToString();
		atkVLabel.text = pChara.atk.ToString();
		// The OK handler hides every layer and effect, restores the footer and plays the fade-out.
		// This object is destroyed only when that fade completes.
		okButton.onClickListener += delegate (GameObject obj) {
			layerNGUI.SetActive(false);
			layerSpine.SetActive (false);
			NHSingletonMonoBehaviour<SceneManager>.Instance.SetFooterActive(true);
			AE_evol.gameObject.SetActive(false);
			AE_evol_title.gameObject.SetActive(false);
			AE_lvup_evol_bg.gameObject.SetActive(false);
			AE_evol_fadeout.gameObject.SetActive(true);
			AE_evol_fadeout.OnAnimationComplete = () => {
				Destroy(this.gameObject);
			};
			AE_evol_fadeout.GoToAndPlay(0);
		};
		// The OK button stays hidden until the popup closes, and the label layer stays hidden
		// until frame 20 of AE_evol.
		okButton.gameObject.SetActive(false);
		layerNGUI.SetActive(false);

		/* 表彰前初期処理 */
		AE_evol.gameObject.SetActive(false);
		AE_lvup_evol_bg.gameObject.SetActive(false);
		AE_evol_fadeout.gameObject.SetActive(false);
		//spine
		GameObject charaEntityObj = CreateGameObject (charaSpineEntity, layerSpine);
		//エフェクトマネージャー生成
		GameObject _effectPoolManageObject = CreateGameObject("Prefabs/Manager/EffectPoolManager", layerSpine);
		NHSingletonMonoBehaviour<EffectPoolManager>.Instance.isDefault = true;
		

		CharaSpineEntity spine = charaEntityObj.GetComponent<CharaSpineEntity>();
		spine.effectSpineEntity = Resources.Load("Prefabs/Entity/EffectSpineEntity") as GameObject;
		// The asset name is zero-padded to four digits, so m_chara_id 7 gives chara_0007.
		string charaName = "chara_" + pChara.m_chara_id.ToString("D4");
		spine.CreateSpineGameObject(charaName, pChara.base_size, "1_normal", Define.MOTIONS[0]);
		spine.SetEvent(pChara);
		charaEntityObj.layer = 0;
		AddPositionY(charaEntityObj, -123f);
		//-------------
		spine.PlayAnimation(Define.MOTIONS[3], false);
		spine.AddAnimation(Define.MOTIONS[0], true);
		layerSpine.SetActive(false);
		//-------------
		AE_evol.gameObject.SetActive(true);
		//-------------
		AE_evol.OnEnterFrame = (frame) => {
			if(frame==20){
				AE_lvup_evol_bg.gameObject.SetActive(true);
				AE_lvup_evol_bg.Loop = true;
				AE_lvup_evol_bg.GoToAndPlay(0);
				layerNGUI.SetActive(true);
				layerSpine.SetActive(true);
				SoundManager.Instance.PlaySE(SoundDefine.SE_LV_UP);
			}
		};
		AE_evol.OnAnimationComplete = () => {
		};
		// The wait equals the duration of motion 3 and runs on its own clock, separate from
		// AE_evol's frames.
		StartCoroutine (ShowAwakeCor(spine.GetMotionDuration(Define.MOTIONS[3])));
		AE_evol.GoToAndPlay(0);
	}

	private IEnumerator ShowAwakeCor(float wait) {
		yield return new WaitForSeconds(wait);
		// モーション再生終了
		GetRewardPopUpEntity entity = null;
		entity = CreateRewardPopup();
		entity.Init(reward);
		// Yields one frame at a time until the popup's OK handler clears isPopUp.
		while(isPopUp) {
			yield return null;
		}
		okButton.gameObject.SetActive(true);
	}

	private GetRewardPopUpEntity CreateRewardPopup() {
		GameObject popup = CreateGameObject(getRewardPopUp, this.gameObject);
		GetRewardPopUpEntity entity = popup.GetComponent<GetRewardPopUpEntity>();
		
		entity.okButton.onClickListener += delegate (GameObject obj) {
			SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
			if(endlistener!=null) {
				endlistener();
			}	
			
			Destroy(popup);
			
			isPopUp = false;
		};
		
		// Set before returning, so the caller's wait loop sees true on its first check.
		isPopUp = true;
		
		return entity;
	}

}
