/*
 * Plays the level-up presentation for a character. Init fills the result text and stats, compares
 * status rows at the old and new levels, and spawns the character's Spine model. The AE_lvup
 * animation then reveals the background and UI at frame 4, the model at frame 7, and the OK button
 * when it ends. The OK button either shows a second page about an added accessory slot or a higher
 * skill level, or plays the fade-out, destroys this object and calls endlistener.
 */
using System;
using NorveRio;
using UnityEngine;

public class LvUPDirection : NHGameObject
{
	public delegate void MotionEndListener();

	public GameObject layerNGUI;

	public UILabel lvUpDetailLabel;

	public UILabel subDetailLabel;

	public UILabel lifeVLabel;

	public UILabel atkVLabel;

	public UIButton okButton;

	public GameObject lifeLabel;

	public GameObject atkLabel;

	public GameObject layerAE;

	public AfterEffectAnimation AE_lvup;

	public AfterEffectAnimation AE_lvup_evol_bg;

	public AfterEffectAnimation AE_lvup_fadeout;

	public GameObject layerSpine;

	public GameObject charaSpineEntity;

	/// <summary>
	/// Called once, after the fade-out finishes and Destroy has been requested on this object.
	/// </summary>
	public LvUPDirection.MotionEndListener endlistener;

	private bool acce_up_flg;

	private bool skill_lv_up_flg;

	/// <summary>
	/// 0 while the main result page is shown, and 1 once the extra page about slot or skill changes
	/// has been shown.
	/// </summary>
	private int viewStep;

	private void Start()
	{
	}

	public void Init(PChara beforeBChara, PChara pChara)
	{
		this.layerNGUI.SetActive(true);
		this.lvUpDetailLabel.text = string.Concat(new object[]
		{
			"[",
			pChara.prefix,
			"]",
			pChara.name,
			Define.STR_LVUP_FINISH1,
			pChara.level,
			Define.STR_LVUP_FINISH2
		});
		this.lifeVLabel.text = pChara.maxLife.ToString();
		this.atkVLabel.text = pChara.atk.ToString();
		MCharaStatus mCharaStatus = NHSingletonMonoBehaviour<DataManager>.Instance.GetMCharaStatus(beforeBChara.m_rare_id, beforeBChara.level);
		MCharaStatus mCharaStatus2 = NHSingletonMonoBehaviour<DataManager>.Instance.GetMCharaStatus(pChara.m_rare_id, pChara.level);
		// Both flags compare MCharaStatus rows for the old and new rarity and level; for example,
		// max_accessories going from 2 to 3 sets acce_up_flg.
		this.acce_up_flg = (mCharaStatus.max_accessories != mCharaStatus2.max_accessories);
		this.skill_lv_up_flg = (mCharaStatus.skill_lv != mCharaStatus2.skill_lv);
		this.viewStep = 0;
		this.okButton.onClickListener += delegate(GameObject obj)
		{
			// The extra page appears at most once and only if something changed; the next tap, or
			// the first tap when nothing changed, runs the fade-out.
			if (this.viewStep == 0 && (this.acce_up_flg || this.skill_lv_up_flg))
			{
				SoundManager.Instance.PlaySE(SoundDefine.SE_UNIT_TAP);
				this.lvUpDetailLabel.gameObject.SetActive(false);
				this.lifeLabel.SetActive(false);
				this.atkLabel.SetActive(false);
				this.subDetailLabel.gameObject.SetActive(true);
				string text = string.Empty;
				if (this.acce_up_flg)
				{
					text = Localization.Get("lvup_equip_num_up_text").Replace("#acce_num#", mCharaStatus2.max_accessories.ToString());
				}
				if (this.skill_lv_up_flg)
				{
					if (this.acce_up_flg)
					{
						// A line break separates the two messages only when both are shown.
						text += "\n";
					}
					text += Localization.Get("lvup_skill_lv_up").Replace("#skill_lv#", mCharaStatus2.skill_lv.ToString());
				}
				this.subDetailLabel.text = text;
				this.viewStep = 1;
			}
			else
			{
				this.layerNGUI.SetActive(false);
				this.layerSpine.SetActive(false);
				NHSingletonMonoBehaviour<SceneManager>.Instance.SetFooterActive(true);
				this.AE_lvup.gameObject.SetActive(false);
				this.AE_lvup_evol_bg.gameObject.SetActive(false);
				this.AE_lvup_fadeout.gameObject.SetActive(true);
				this.AE_lvup_fadeout.OnAnimationComplete = delegate
				{
					// Unity carries out Destroy at the end of the frame, so the listener call that
					// follows still runs.
					UnityEngine.Object.Destroy(base.gameObject);
					if (this.endlistener != null)
					{
						this.endlistener();
					}
				};
				this.AE_lvup_fadeout.GoToAndPlay(0);
			}
		};
		// Every part starts hidden, including layerNGUI, which was switched on at the start; the
		// animation callbacks then reveal each part in turn.
		this.okButton.gameObject.SetActive(false);
		this.layerNGUI.SetActive(false);
		this.AE_lvup.gameObject.SetActive(false);
		this.AE_lvup_evol_bg.gameObject.SetActive(false);
		this.AE_lvup_fadeout.gameObject.SetActive(false);
		GameObject gameObject = this.CreateGameObject(this.charaSpineEntity, this.layerSpine);
		CharaSpineEntity component = gameObject.GetComponent<CharaSpineEntity>();
		string spineName = "chara_" + pChara.m_chara_id.ToString("D4");
		component.CreateSpineGameObject(spineName, pChara.base_size, "1_normal", Define.MOTIONS[0]);
		gameObject.layer = 0;
		// The model is lowered 123 units, plays the motion at MOTIONS[2] once, then loops
		// MOTIONS[0].
		this.AddPositionY(gameObject, -123f, true);
		component.PlayAnimation(Define.MOTIONS[2], false);
		component.AddAnimation(Define.MOTIONS[0], true);
		this.layerSpine.SetActive(false);
		this.AE_lvup.gameObject.SetActive(true);
		this.AE_lvup.OnEnterFrame = delegate(int frame)
		{
			if (frame == 4)
			{
				this.AE_lvup_evol_bg.gameObject.SetActive(true);
				this.AE_lvup_evol_bg.Loop = true;
				this.AE_lvup_evol_bg.GoToAndPlay(0);
				this.layerNGUI.SetActive(true);
			}
			if (frame == 7)
			{
				this.layerSpine.SetActive(true);
			}
		};
		this.AE_lvup.OnAnimationComplete = delegate
		{
			this.okButton.gameObject.SetActive(true);
		};
		this.AE_lvup.GoToAndPlay(0);
		SoundManager.Instance.PlaySE(SoundDefine.SE_LV_UP);
	}
}
