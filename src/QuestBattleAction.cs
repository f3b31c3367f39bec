/*
 * Runs one quest battle scene as a state machine over BattleState: Start wires the model's
 * callbacks and the UI buttons, then BattleInit prepares the model and shows the start direction.
 * While the state is BATTLE, LateUpdate drives the model once per frame and the button handlers
 * act. Model callbacks move the state to rush clear, quest clear, failure or result. Winning,
 * continuing and retiring each send a server request and handle an OK, a timeout/failure with a
 * retry popup, or an error code. Time.timeScale is shared: pause sets it to 0, dash toggles it
 * between 1 and 2, and now_time_scale keeps the dash speed so resume can restore it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GetZENNEMEX;

public class QuestBattleAction : RootAction
{
        //モデル
        private QuestBattleModel mModel;

	// UI関連
	public UIButton pauseButton;
	/// <summary>
	/// The boost, pet and dash buttons are wired in Start to handlers that return early unless the
	/// state is BATTLE.
	/// </summary>
	public UIButton boostButton;
	public UIButton petButton;
	public UIButton dashButton;
	// 戦闘中の状態
	protected enum BattleState {
		/// <summary>
		/// READY is the enum's first member and so the initial value of state; until the model's
		/// battle-start callback fires, LateUpdate does nothing and every battle button is ignored.
		/// </summary>
		READY,
		BATTLE,
		PAUSE,
		SKILL_CUTIN,
		RUSH_CLEAR,
		QUEST_CLEAR,
		/// <summary>
		/// Entered by EndBattle on a loss; LateUpdate has no case for it, so the per-frame battle
		/// step stops.
		/// </summary>
		FAILD,
		/// <summary>
		/// Set when a retire is confirmed; like RUSH_CLEAR, LateUpdate only lifts a zero time scale
		/// back to 1 in this state.
		/// </summary>
		RESULT
	};
	// 戦闘の状態
	protected BattleState state;

	// リザルトエンティティプレハブ
	public GameObject resultPopUpEntity;
	public GameObject resultLosePopUpEntity;
	public GameObject resultFailedEntityPrefab;
	/// <summary>
	/// Failure panel created by ExecuteFailed; hidden when a retire is confirmed and destroyed
	/// after a successful continue.
	/// </summary>
	protected GameObject tmpFailedEntity;
	// 報酬獲得エンティティプレハブ
	public GameObject rewardPopUpEntity;
	// ポーズエンティティ
	public GameObject pausePopupEntity;
	/// <summary>
	/// Pause popup instance; destroyed by its resume button or by confirming a retire.
	/// </summary>
	protected GameObject tmpPopup;
	// 戦闘開始Dir
	public GameObject battleStartDirection;
	/// <summary>
	/// Taken from the direction object that Start creates under DirectionPanel; WaitLoad is called
	/// on it before leaving through a win or a retire.
	/// </summary>
	private BattleStartDirection bsDirection;

        /// <summary>
        /// Reset to 0 in BattleInit and raised once per successful continue, so the first continue
        /// reports 1 in the CONTINUE analytics event.
        /// </summary>
        private int m_ContinueCnt;

	// 倍速変数
	protected int now_time_scale = 1;

        // スキルインデックス保持
        private int skill_index = -1;

	// Use this for initialization
	void Start ()
	{
		NHSingletonMonoBehaviour<SceneManager>.Instance.SetFooterActive(false);

		//SE読み込み・再生(目の前に怪物が、レベルが上がる)、SE終了
		BattleSEUtil.Init();

		// The model must sit on the same GameObject; every handler below uses it, so nothing here
		// works before Start has run.
		mModel = GetComponent<QuestBattleModel>();

                // Model callbacks are registered before BattleInit, so they are in place when the
                // start direction is shown.
                mModel.battleStartListerner += () =>
                   {
                    StartBattle();
                   };
                mModel.rushClearListerner += () =>
                   {
                    RushClear();
                   };
                mModel.battleEndListerner += (bool isWin) =>
                   {
                    EndBattle(isWin);
                   };
                mModel.showResultListener += (bool isWin) =>
                   {
                    ExecuteResult(isWin);
                   };
                mModel.skillCutinEndListener += (int index) =>
                   {
                    ExecSkill(index);
                   };
                // Switches to the last-spurt BGM and shows the Lily cut-in; the matching cut-in
                // end callback below has an empty body.
                mModel.lastSpurtListener += () =>
                   {
		    //BGM再生指示(ラストスパートBGM、TRUEの場合)
		    BGMUtil.PlayQuestSpuatBGM();
		    mModel.ShowLilyCutInDirection();
                   };
                mModel.lilyCutinEndListener += () =>
                   {
                   };
                pauseButton.onClickListener += (obj) =>
                   {
                    OnClickPauseButton();
                   };
                boostButton.onClickListener += (obj) =>
                   {
                    OnClickBoostButton();
                   };
                petButton.onClickListener += (obj) =>
                   {
                    OnClickPetButton();
                   };
                dashButton.onClickListener += (obj) =>
                   {
                    OnClickDashButton();
                   };
		// DirectionPanel is found by name, so a scene without an object of that name fails here.
		bsDirection = CreateGameObject(battleStartDirection, GameObject.Find("DirectionPanel")).GetComponent<BattleStartDirection>();

		BattleInit();

		// For area_num 3 and diff_type 1 this builds "AREA:3 DIFF:1".
		string dim1 = "AREA:"+mModel.pQuest.area_num +" DIFF:"+mModel.pQuest.diff_type;
		GetGAna.SendAnalysisAppEvent("CHARA","QUEST_BATTLE", dim1, 0);
	}

	// Update is called once per frame
	void Update ()
	{
		// Escape is handled only when no popup, load or scene load is running and no quest result
		// has been stored; a result is stored by a successful win or retire request.
		if (NHSingletonMonoBehaviour<DataManager>.Instance.isPopup) {
			return;
		}
		if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading) {
			return;
		}
		if (NHSingletonMonoBehaviour<SceneManager>.Instance.isSceneLoad) {
			return;
		}
		if (NHSingletonMonoBehaviour<DataManager>.Instance.questResult != null) {
			return;
		}

		// Escape goes through the pause button's own click, so it obeys the same checks as a tap,
		// and only while the button is active and accepting events.
		if (Input.GetKeyDown (KeyCode.Escape) && pauseButton.gameObject.GetActive() && pauseButton.IsButtonEvent()) {
			pauseButton.Click ();
		}
	}

	void LateUpdate ()
	{
		// The per-frame battle step runs in LateUpdate; its order is timer, cameras, background,
		// movement, cool times, status, lose and win checks, then the rush check.
		switch (state) {
			case BattleState.BATTLE:
				mModel.CountTime ();
				AutoFocusCamera.AutoFocus (mModel.GetVanguardChara ());
				AutoFocusCamera.AutoFocusEnemy (mModel.GetVanguardEnemy ());
				mModel.LoopBG ();
				// Once every character has retreated, the enemies are frozen and the reach check
				// is skipped for that frame.
				if (mModel.CheckAllRetreat (QuestBattleModel.AttackType.Chara)) {
					mModel.FreezeAllChara (QuestBattleModel.AttackType.Enemy);
				} else {
					mModel.CheckReach ();
				}
				mModel.AddCoolTime ();
				mModel.UpdateCharaStatus ();
				mModel.CheckLoseBattle ();
				mModel.CheckWinBattleKB ();
                                // The vanguard can be null, in which case the rush check is
                                // skipped rather than dereferencing it.
                                if (mModel.GetVanguardChara() != null)
                                {
				    mModel.CheckRushConditionC(mModel.GetVanguardChara().transform.localPosition.x);
                                }
				break;
			case BattleState.RUSH_CLEAR:
				ResetTimeScale ();
				break;
			case BattleState.RESULT:
				ResetTimeScale ();
				break;
		}

	}

	/// <summary>
	/// Only a paused scale of 0 is changed; a dash scale of 2 is left as it is.
	/// </summary>
	private void ResetTimeScale ()
	{
		if (Time.timeScale == 0f) {
			Time.timeScale = 1.0f;
		}
	}
	/// <summary>
	/// Runs the model's Init and then hooks each battle icon button; the icons must exist in
	/// battleIconButtonList once Init returns.
	/// </summary>
	private void BattleInit ()
	{
		// 戦闘の初期化
		mModel.Init ();

		// Each icon passes its own GameObject, which OnClickCharaIconButton uses to pick the
		// character.
		foreach (var button in mModel.battleIconButtonList) {
	                var btn = button.GetComponent<UIButton>();
	                btn.onClickListener += (obj) =>
	                   {
	                    OnClickCharaIconButton(obj);
	                   };
		}
		mModel.SetDashSprite ();
		mModel.ShowQuestStartDirection ();
                m_ContinueCnt = 0;
        }
        /// <summary>
        /// Pauses only when time is running, the state is BATTLE and not every enemy has retreated;
        /// it sets the scale to 0, enters PAUSE and builds a pause popup whose resume button
        /// reverses both.
        /// </summary>
        private void OnClickPauseButton()
        {
            if (Time.timeScale > 0.0f)
            {
                if (!IsOnBattle())
                {
                    return;
                }
		// Pausing is refused once all enemies have retreated.
		if (mModel.CheckAllRetreat (QuestBattleModel.AttackType.Enemy)) {
			return;
		}

        SoundManager.Instance.PlaySE(SoundDefine.SE_WINDOW_OPEN);

        Time.timeScale = 0.0f;
                state = BattleState.PAUSE;
		tmpPopup = CreateGameObject (pausePopupEntity, GameObject.Find("DirectionPanel"));
                tmpPopup.GetComponent<PausePopUpEntity>().Init(mModel.pQuest);
	              tmpPopup.GetComponent<PausePopUpEntity>().retireButton.onClickListener += (obj) =>
	                 {
		    SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);
	                  ShowRetireCheckPopUp();
	                 };
	                tmpPopup.GetComponent<PausePopUpEntity>().resumeButton.onClickListener += (obj) =>
	                   {
		    SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);
                        Destroy(tmpPopup);
                        // Restores the dash speed that was active before pausing, for example 2 if
                        // dash was on.
                        Time.timeScale = now_time_scale;
			mModel.SetDashSprite ();
                        state = BattleState.BATTLE;
	                   };
                }
	}

	// リタイア確認ポップアップ
	private void ShowRetireCheckPopUp ()
	{
		// Reached from the pause popup and from the failure panel; the detail text shows money and
		// exp from GetQuestResult(false), formatted with "#,0" so 12345 becomes "12,345".
		var popupEntity = CreatePopUp (2, gameObject);
		popupEntity.SetTitleLabel (Define.POPUP_MESS_RETIRE_CHECK_TITLE);
		var result = mModel.GetQuestResult (false);
		var detailStr = Define.POPUP_MESS_RETIRE_CHECK_DETAIL;
		detailStr = detailStr.Replace ("#MONEY#", result.money.ToString ("#,0"));
		detailStr = detailStr.Replace ("#EXP#", result.exp.ToString ("#,0"));
		popupEntity.SetDetailLabel (detailStr);

	        popupEntity.yesButton.onClickListener += (obj) =>
	           {
		    SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);

                    bsDirection.WaitLoad ();
                    if (tmpFailedEntity != null) {
                        tmpFailedEntity.SetActive (false);
                    }
                    NHSingletonMonoBehaviour<DataManager>.Instance.mHelpChara = null;
                    Destroy (tmpPopup);
                    Time.timeScale = now_time_scale;
                    mModel.SetDashSprite ();
                    // RESULT stops the battle step in LateUpdate and keeps every battle button
                    // inert while the curtain closes.
                    state = BattleState.RESULT;
                    NHSingletonMonoBehaviour<SceneManager>.Instance.CloseCurtin ();
                    // The handler is assigned with =, replacing any earlier one, and the lose
                    // request starts only once the curtain animation has finished.
                    NHSingletonMonoBehaviour<SceneManager>.Instance.curtinAE.anim.OnAnimationComplete = () => {
                        TimeUtil.UpdateApiTimeStamp ();
                        Retire ();
                    };
                    popupEntity.HideIgnoreTimeScale ();
		    EndPopup(false);
	           };
	        popupEntity.noButton.onClickListener += (obj2) =>
	           {
		    SoundManager.Instance.PlaySE (SoundDefine.SE_CANCEL);
                    popupEntity.HideIgnoreTimeScale ();
		    EndPopup(true);
	           };
		popupEntity.ShowIgnoreTimeScale ();
	}

	/// <summary>
	/// Levels up SP when the model allows it; otherwise only the alert sound plays.
	/// </summary>
	private void OnClickBoostButton ()
	{
		// ボタン可能判定
		if (!IsOnBattle ()) {
			return;
		}

		if (mModel.mPSp.CheckLevelUp ()) {
			SoundManager.Instance.PlaySE (SoundDefine.SE_SP_LVUP);
			mModel.LevelUpSP ();
		} else {
			//Not Spを鳴らす
			SoundManager.Instance.PlaySE(SoundDefine.SE_ALERT);
		}
	}

	/// <summary>
	/// Revives the pet when the model reports that revival is possible; otherwise it plays the
	/// alert sound.
	/// </summary>
	private void OnClickPetButton ()
	{
		// ボタン可能判定
		if (!IsOnBattle ()) {
			return;
		}

        //復活可能なら復活
        if(mModel.isPetRevival())
        {
            mModel.RevivalPet();
        }else{
		    //Not Spを鳴らす
		    SoundManager.Instance.PlaySE(SoundDefine.SE_ALERT);
        }

	}

	/// <summary>
	/// Cycles now_time_scale 1 → 2 → 1: from 2 the increment gives 3, which wraps back to 1.
	/// </summary>
	private void OnClickDashButton ()
	{
		// ボタン可能判定
		if (!IsOnBattle ()) {
			return;
		}

		// SE鳴らす
		SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);

		// 倍速の処理
		if (Time.timeScale > 0.0f) {
			now_time_scale++;
			if (now_time_scale > 2) {
				now_time_scale = 1;
			}
			Time.timeScale = now_time_scale;
		}
		// The dash sprite is refreshed on every valid press so it matches now_time_scale.
		mModel.SetDashSprite ();
	}

	/// <summary>
	/// Ignores taps while paused, outside BATTLE or on an inactive icon; the friend icon is
	/// recognised by its object name and its index comes from the model.
	/// </summary>
	private void OnClickCharaIconButton (GameObject button)
	{
		if (Time.timeScale == 0.0f) {
			return;
		}

		if (!IsOnBattle ()) {
			return;
		}

		if (!button.GetComponent<BattleIconButton> ().isActive) {
			return;
		}

		int battleChara;
		if (button.name == "BattleIconFriend") {
			battleChara = mModel.GetFriendIndex ();
		} else {
			battleChara = button.GetComponent<BattleIconButton> ().index;
		}
		// Revival takes priority over the skill; a skill that has not reached its gauge, or a
		// character that can do neither, only plays the alert sound.
		if (mModel.IsRevival (battleChara)) {
			mModel.Revival (battleChara);
		} else if (mModel.IsSkill (battleChara)) {
                        // スキルを使用
			if (mModel.CheckReachSkill (battleChara)) {
		        SoundManager.Instance.PlaySE(SoundDefine.SE_UNIT_TAP);
                        // SKILL_CUTIN stops the battle step and the buttons until the cut-in end
                        // callback leads to ExecSkillWait, which returns to BATTLE.
                        state = BattleState.SKILL_CUTIN;
                        mModel.ShowSkillCutInDirection(battleChara);
			} else {
		                //Not Sp音を鳴らす
			        SoundManager.Instance.PlaySE (SoundDefine.SE_ALERT);
			}
		} else {
		        //Not Sp音を鳴らす
		        SoundManager.Instance.PlaySE (SoundDefine.SE_ALERT);
		}
	}

    /// <summary>
    /// スキルを実行する
    /// hotfix #8775
    /// </summary>
    private void ExecSkill(int index)
    {
        // The index is kept in a field because ExecFunctionWait takes a parameterless callback; a
        // second call before it runs overwrites the stored index.
        skill_index = index;
        ExecFunctionWait(0, ExecSkillWait);
    }

    
    /// <summary>
    /// スキル
    /// </summary>
    private void ExecSkillWait()
    {
        // 戦闘状態に戻す
        state = BattleState.BATTLE;
        // The state is set back to BATTLE before the skill is applied.
        mModel.Skill(skill_index);
    }

	private void StartBattle ()
	{
		state = BattleState.BATTLE;
		// The BGM starts 0.1 s later through Invoke by method name, so renaming PlayBattleBGM
		// breaks this call without a compile error.
		Invoke ("PlayBattleBGM", 0.1f);
	}
    private void PlayBattleBGM()
    {
        //BGM再生指示(クエスト、探索BGM、TRUEの場合)
        if (mModel.mPRush.IsBossRush())
        {
            BGMUtil.PlayQuestBossBGM(mModel.pQuest.bgm_type, mModel.mPRush.boss_id);
        }
        else
        {
            BGMUtil.PlayQuestBGM(mModel.pQuest.bgm_type);
        }
    }
	private void RushClear ()
	{
		state = BattleState.RUSH_CLEAR;
		// RUSH_CLEAR halts the battle step while the wave-clear direction plays; the model's
		// battle-start callback returns the state to BATTLE.
		mModel.ShowWaveClearDirection();
	}

	/// <summary>
	/// Both outcomes force the time scale to 1, dropping dash; a win waits for the result callback,
	/// while a loss stops motion, plays the lose BGM and shows the failure panel at once.
	/// </summary>
	private void EndBattle (bool isWin)
	{
		if (isWin) {
			state = BattleState.QUEST_CLEAR;
			Time.timeScale = 1.0f;
			mModel.ShowQuestClearDirection();
		} else {
			state = BattleState.FAILD;

			// 等倍にする
			Time.timeScale = 1.0f;
			// モーションを止める
			mModel.StopMotion ();
			//BGM再生指示(敗北BGM、TRUEの場合)
			SoundManager.Instance.PlayBGMOneShot (SoundDefine.BGM_LOSE);
			ExecuteFailed ();
		}
	}

	/// <summary>
	/// Sends the win request built from the model's parameters; on OK with error code 0 it stores
	/// the result and goes to the quest area scene, a nonzero code shows its error popup, a timeout
	/// or failure offers retry (calling ExecuteWin again with a new API object) or cancel, and any
	/// other status shows error 900001.
	/// </summary>
	private void ExecuteWin()
	{
		Hashtable requestParam = mModel.GetRequestParam();
		BattleWinApi apiObj = CreateGameObject ("Prefabs/Api/BattleWinApi", gameObject).GetComponent<BattleWinApi>();
		apiObj.endRequestListener += (status) => {
			if (status == "OK") {
				if (apiObj.dto.errorCode == 0) {
					NHSingletonMonoBehaviour<DataManager>.Instance.questResult = mModel.GetQuestResult (true);
					NHSingletonMonoBehaviour<DataManager>.Instance.battleWinDto = apiObj.dto;
                    ComicUtil.CheckGetReward(apiObj.dto.areaRewordList);
                    ComicUtil.CheckGetReward(apiObj.dto.tresureRewordList);
					// A clear_count of 1 after this request marks a first clear, which is the only
					// case that reports the achievement score.
					TQuest tQuest = NHSingletonMonoBehaviour<DataManager>.Instance.GetTQuest((int)requestParam["m_quest_id"]);
					if (tQuest.clear_count == 1) {
						NHSingletonMonoBehaviour<SocialUtil>.Instance.ReportachievementScore((int)requestParam["m_quest_id"]);
					}
					NHSingletonMonoBehaviour<DataManager>.Instance.mHelpChara = null;
					NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_QUEST, "area", string.Empty, false);
				} else {
					ShowErrorPopUp (gameObject, apiObj.dto.errorCode);
				}
			} else if (status == "TIMEOUT" || status == "FAILED") {
				var timeoutmemesage = Define.POPUP_MESS_REQUEST_TIME_OUT_DETAIL + "\n" + Define.POPUP_MESS_REQUEST_NO_RETRY_DETAIL;
				var entity = CreatePopUp(2, gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, timeoutmemesage, "str_retry", "str_cancel");
	                        entity.yesButton.onClickListener += (obj) =>
	                           {
					SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);
					entity.Hide();
					ExecuteWin ();
	                           };
	                        entity.noButton.onClickListener += (obj) =>
	                           {
					SoundManager.Instance.PlaySE (SoundDefine.SE_CANCEL);
					ShowGotoTopPopUp();
					entity.Hide();
	                           };
				entity.Show();
			} else {
				ShowErrorPopUp (gameObject, 900001);
			}
			// ロードを破棄する
			Destroy (apiObj.gameObject);
		};
		// For quest ids 1, 4, 8, 14, 16 and 80 a mapped comic status is moved from 0 to 3 before
		// the request; statuses other than 0 are left unchanged, so a retry changes nothing here.
		if ((int)requestParam["m_quest_id"] == 1) {
			if (ComicUtil.GetComicStatus(2) == 0) {
				ComicUtil.SetComicStatus(2, 3);
			}
                        if (ComicUtil.GetComicStatus(15) == 0) {
				ComicUtil.SetComicStatus(15, 3);
                        }
		} else if ((int)requestParam["m_quest_id"] == 4) {
			if (ComicUtil.GetComicStatus(5) == 0) {
				ComicUtil.SetComicStatus(5, 3);
			}
		} else if ((int)requestParam["m_quest_id"] == 8) {
			if (ComicUtil.GetComicStatus(3) == 0) {
				ComicUtil.SetComicStatus(3, 3);
			}
		} else if ((int)requestParam["m_quest_id"] == 14) {
			if (ComicUtil.GetComicStatus(4) == 0) {
				ComicUtil.SetComicStatus(4, 3);
			}
		} else if ((int)requestParam["m_quest_id"] == 16) {
                        if (ComicUtil.GetComicStatus(6) == 0) {
				ComicUtil.SetComicStatus(6, 3);
			}
                }else if ((int)requestParam["m_quest_id"] == 80) {
                        if (ComicUtil.GetComicStatus(16) == 0) {
				ComicUtil.SetComicStatus(16, 3);
			}
		}
		// Each Hashtable value is unboxed as int, so the model must store these keys as boxed ints
		// or the cast throws.
		apiObj.Request((int)requestParam["m_quest_id"], (int)requestParam["money"], (int)requestParam["exp"], (int) requestParam["tresure"],(int) requestParam["time"]);
	}

	/// <summary>
	/// A win closes the curtain at once, prepares the start direction for loading, removes the
	/// model's direction and refreshes the API timestamp before sending the win request; a loss
	/// shows the failure panel.
	/// </summary>
	private void ExecuteResult (bool isWin)
	{
		if (isWin) {
                        NHSingletonMonoBehaviour<SceneManager>.Instance.SetClosedCurtin ();
                        bsDirection.WaitLoad ();
                        mModel.DeatroyDirection ();
                        TimeUtil.UpdateApiTimeStamp ();
			ExecuteWin();
		} else {
			ExecuteFailed();
		}
	}
	
	/// <summary>
	/// The failure panel offers retire (via the retire check), the shop, and a continue that costs
	/// diamonds after a confirmation popup.
	/// </summary>
	private void ExecuteFailed()
	{
        tmpFailedEntity = CreateGameObject(resultFailedEntityPrefab, GameObject.Find("DirectionPanel"));
        ResultFailedEntity entity = tmpFailedEntity.GetComponent<ResultFailedEntity>();
		entity.Init(mModel.GetQuestResult(false));
                entity.retireButton.onClickListener += (obj) =>
                   {
		    SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);
                    NHSingletonMonoBehaviour<SceneManager>.Instance.SetClosedCurtin ();
                    ShowRetireCheckPopUp ();
                   };
                entity.shopButton.onClickListener += (obj) =>
                   {
		    SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);
                    entity.ResultPanel.SetActive(false);
                    NHSingletonMonoBehaviour<DataManager>.Instance.isPlayShopBgm = false;
                    GameObject questBattlePanel = GameObject.Find("QuestBattlePanel");
                    ShopTopAction shopTop = CreateGameObject("Prefabs/UI/ja/Panel/shop/TopPanel", questBattlePanel).GetComponent<ShopTopAction>();
                    shopTop.SetOnBattle();
                    // The shop's back button loses its existing events and gets this handler
                    // instead, so going back restores the result panel and destroys the shop
                    // object.
                    shopTop.backButton.ClearEvent();
                    shopTop.backButton.onClickListener += (backButton) =>
                       {
						SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);
                        entity.ResultPanel.SetActive(true);

                        //開警告対応（ダイヤ表示の修正）
                        entity.haveDiaVLabel.text = NHSingletonMonoBehaviour<DataManager>.Instance.GetTUser().GetHaveDiaNum().ToString();

                        Destroy(shopTop.gameObject);
                       };
                   };
                entity.continueButton.onClickListener += (obj) =>
                   {
		    SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);
		    // #num# in the confirmation text is replaced with the player's current diamond count.
		    var continueMessage = Define.POPUP_MESS_CONTINUE_CHECK_DETAIL.Replace ("#num#", NHSingletonMonoBehaviour<DataManager>.Instance.GetTUser().GetHaveDiaNum().ToString());
                    var popupEntity = CreatePopUp (2, gameObject, Define.POPUP_MESS_CONTINUE_CHECK_TITLE, continueMessage);
                    popupEntity.yesButton.onClickListener += (obj2) =>
                       {
						SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);
                        TimeUtil.UpdateApiTimeStamp ();
                        StartCoroutine (RequestContinue ());
                        popupEntity.Hide ();
                        EndPopup(false);
                       };
                    popupEntity.noButton.onClickListener += (obj2) =>
                       {
						SoundManager.Instance.PlaySE (SoundDefine.SE_CANCEL);
                        popupEntity.Hide ();
                        EndPopup(true);
                       };
                    popupEntity.Show ();
                   };
	}

	/// <summary>
	/// Waits 0.18 s, then sends the revival request; on success it counts the continue, resets the
	/// field through ContinueBattle, removes the failure panel and restarts the battle once the
	/// opening curtain finishes.
	/// </summary>
	private IEnumerator RequestContinue ()
	{
		yield return new WaitForSeconds (0.18f);

		// The API component is added to a new empty GameObject, which the callback destroys after
		// handling the status.
		var apiObj = new UnityEngine.GameObject ().AddComponent<BattleRevivalApi> ();
		apiObj.endRequestListener += (status) => {
			if (status == "OK") {
				if (apiObj.dto.errorCode == 0) {
                                         //コンティニュー回数をカウント
                                         m_ContinueCnt++;
                                         //ゲーム内分析API送信 
					 string dim1 = "AREA:"+mModel.pQuest.area_num +" DIFF:"+mModel.pQuest.diff_type;
					 GetGAna.SendAnalysisAppEvent("CHARA","CONTINUE", dim1, m_ContinueCnt);

					ContinueBattle ();
					NHSingletonMonoBehaviour<SceneManager>.Instance.SetClosedCurtin ();
					Destroy (tmpFailedEntity);
					NHSingletonMonoBehaviour<SceneManager>.Instance.OpenCurtin ();
					NHSingletonMonoBehaviour<SceneManager>.Instance.curtinAE.anim.OnAnimationComplete = () => {
						SoundManager.Instance.ClearBGM ();
						NHSingletonMonoBehaviour<SceneManager>.Instance.HydeCurtin ();
						StartBattle ();
					};
				} else {
					ShowErrorPopUp (this.gameObject, apiObj.dto.errorCode);
				}
			} else if (status == "TIMEOUT" || status == "FAILED") {
				var timeoutmemesage = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;
				// Unlike the win and retire paths, this timeout popup offers only retry, which
				// starts the coroutine again including its 0.18 s wait.
				var entity = CreatePopUp(1, this.gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, timeoutmemesage, "str_retry", string.Empty);
	                        entity.yesButton.onClickListener += (obj) =>
	                           {
					SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);
					entity.Hide();
					StartCoroutine(RequestContinue());
	                           };
				entity.Show();
			} else {
				ShowErrorPopUp(this.gameObject, 900001);
			}
			// ロードを破棄する
			Destroy (apiObj.gameObject);
		};
		Hashtable requestParam = mModel.GetRequestParam();
		apiObj.Request((int)requestParam["m_quest_id"]);
	}

	/// <summary>
	/// Sends the lose request with the quest id, money and exp; on OK with error code 0 it stores
	/// the loss result and goes to the quest area scene, with the same retry, cancel and error
	/// handling as ExecuteWin.
	/// </summary>
	private void Retire ()
	{
		Hashtable request_param = mModel.GetRequestParam ();
		BattleLoseApi apiObj = CreateGameObject ("Prefabs/Api/BattleLoseApi", gameObject).GetComponent<BattleLoseApi> ();
                apiObj.endRequestListener += (status) => {
			if (status == "OK") {
				if (apiObj.dto.errorCode == 0) {
                        		NHSingletonMonoBehaviour<DataManager>.Instance.questResult = mModel.GetQuestResult (false);
					NHSingletonMonoBehaviour<DataManager>.Instance.battleLoseDto = apiObj.dto;
					NHSingletonMonoBehaviour<DataManager>.Instance.mHelpChara = null;
					NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene (Define.SCENE_QUEST, "area", string.Empty, false);
                                } else {
					ShowErrorPopUp (gameObject, apiObj.dto.errorCode);
				}
        		} else if (status == "TIMEOUT" || status == "FAILED") {
				var timeoutmemesage = Define.POPUP_MESS_REQUEST_TIME_OUT_DETAIL + "\n" + Define.POPUP_MESS_REQUEST_NO_RETRY_DETAIL;
				var entity = CreatePopUp(2, gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, timeoutmemesage, "str_retry", "str_cancel");
	                        entity.yesButton.onClickListener += (obj) =>
	                           {
					SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);
					entity.Hide();
					Retire();
	                           };
	                        entity.noButton.onClickListener += (obj) =>
	                           {
					SoundManager.Instance.PlaySE (SoundDefine.SE_CANCEL);
					ShowGotoTopPopUp();
					entity.Hide();
	                           };
				entity.Show();
			} else {
				ShowErrorPopUp (gameObject, 900001);
			}
		};
		apiObj.Request ((int)request_param["m_quest_id"], (int)request_param["money"], (int)request_param["exp"]);
	}

	/// <summary>
	/// Overrides the base hook with an empty body, so nothing happens here when the player has too
	/// few diamonds.
	/// </summary>
	public override void NoDiaToShop ()
	{
	}


	/// <summary>
	/// Revives and repositions all characters, refills SP and levels it up, refreshes the battle
	/// and pet icons, repositions enemies, clears the KB icons and resets dash to 1; EndBattle has
	/// already set the time scale to 1.
	/// </summary>
	private void ContinueBattle ()
	{
		mModel.RevivalAllChara ();
		mModel.SetPosAllChara ();
		mModel.mPSp.SetMaxSP();
		mModel.LevelUpSP ();
		mModel.SetBattleIconButton ();
                mModel.SetPetIconButton();
		mModel.SetPosAllEnemy ();
		mModel.ClearAllKBIcon ();
		now_time_scale = 1;
		mModel.SetDashSprite ();
	}

	/// <summary>
	/// When the app is sent to the background during BATTLE it opens the pause popup as if the
	/// button were pressed; returning to the app does not resume, so the player must tap resume.
	/// </summary>
	void OnApplicationPause (bool onPause)
	{
		if (onPause) {
			if (IsOnBattle ()) {
				OnClickPauseButton ();
			}
		}
	}

	/// <summary>
	/// True only in BATTLE, so PAUSE, SKILL_CUTIN, clears, failure and RESULT all block the battle
	/// buttons.
	/// </summary>
	private bool IsOnBattle ()
	{
		return (state == BattleState.BATTLE);
	}

 
	private static QuestBattleModel.LilyCutinEndListener adm;

}
