/*
 * Runs the tutorial battle screen by wiring TutorialBattleModel events into handlers that switch
 * the battle state and Time.timeScale. ShowMess freezes time and the state for a numbered tutorial
 * message. EndMess then either chains the next message or resumes play, sometimes pressing a
 * button for the player. LateUpdate runs the battle step only while the state is BATTLE. A win
 * shows a locally built result screen and a final message that leads to user registration. A loss
 * shows the failed panel, whose retire button reports the loss to the server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**
 * チュートリアル戦闘画面アクション
 */
public class TutorialBattleAction : RootAction {

    /// <summary>
    /// Model component on the same GameObject; set in Start and used by every handler afterwards.
    /// </summary>
    private TutorialBattleModel mModel;

	public UIButton pauseButton;
	public UIButton boostButton;
	public UIButton petButton;
	public UIButton dashButton;

    //バトルのステート
    protected enum BattleState {
        READY,
        BATTLE,
        PAUSE,
        SKILL_CUTIN,
        RUSH_CLEAR,
        QUEST_CLEAR,
        FAILD,
        RESULT
    }
    protected BattleState state;
    //ゲームスピード
    protected int now_time_scale = 1;

    public GameObject resultPopUpEntity;
    public GameObject resultLosePopUpEntity;
    public GameObject resultFailedEntityPrefab;
    /// <summary>
    /// Failed panel instance created by ExecuteFailed, kept so it can be destroyed later.
    /// </summary>
    protected GameObject tmpFailedEntity;
    public GameObject rewardPopUpEntity;
    public GameObject pausePopupEntity;
    /// <summary>
    /// Pause popup instance; its resume handler destroys it.
    /// </summary>
    protected GameObject tmpPopup;
    public GameObject battleResultEntity;


    /**
     * 初期化
     */
    private void Start() {
        //footer非表示
        NHSingletonMonoBehaviour<SceneManager>.Instance.SetFooterActive(false);

        BattleSEUtil.Init();
        mModel = GetComponent<TutorialBattleModel>();

        // Each model event is routed to a handler here, and all listeners are attached before
        // BattleInit starts the model.
        mModel.battleStartListerner += delegate() {
            StartBattle();
        };

        mModel.rushClearListerner += delegate() {
            RushClear();
        };

        mModel.battleEndListerner += delegate(bool isWin) {
            EndBattle(isWin);
        };

        mModel.showResultListener += delegate(bool isWin) {
            ExecuteResult(isWin);
        };
        mModel.skillCutinEndListener += delegate(int index) {
            ExecSkill(index);
        };

        // Closing a tutorial message reports its number to EndMess; Init is called only after this
        // listener is attached.
        mModel.tutorialLilyEntity.nextListener += delegate(int tutorial_no) {
            EndMess(tutorial_no);
        };
        mModel.tutorialLilyEntity.Init();

        // The model requests a message by number through this listener, which pauses the battle in
        // ShowMess.
        mModel.tutorialListener += delegate(int index) {
            ShowMess(index);
        };

        // The pause button stays hidden in the tutorial; OnClickPauseButton still guards on time
        // scale and state.
        pauseButton.gameObject.SetActive(false);
        BattleInit();
    }


    /**
     * 更新
     */
    private void Update() {
        //ダイアログの表示中の場合は、処理を止めてダイアログを表示し続ける
        if(NHSingletonMonoBehaviour<DataManager>.Instance.isPopup){
            return;
        }
        if(NHSingletonMonoBehaviour<DataManager>.Instance.isLoading){
            return;
        }
        if(NHSingletonMonoBehaviour<SceneManager>.Instance.isSceneLoad){
            return;
        }
        // A stored questResult means a result is pending, so input is ignored from then on.
        if (NHSingletonMonoBehaviour<DataManager>.Instance.questResult != null){
            return;
        }
        if (NHSingletonMonoBehaviour<DataManager>.Instance.isMenu) {
            return;
        }

        // Escape does nothing while the tutorial entity's chara or SP button is enabled; otherwise
        // it clicks the tap button when it is visible and accepting events, advancing the message
        // as if tapped.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (mModel.tutorialLilyEntity.charaButton.isEnabled) {
                return;
            }
            if (mModel.tutorialLilyEntity.spButton.isEnabled) {
                return;

            }

            // 次へ強制実行
            if (mModel.tutorialLilyEntity.tapButton.gameObject.GetActive()) {
                if (mModel.tutorialLilyEntity.tapButton.IsButtonEvent()) {
                    mModel.tutorialLilyEntity.tapButton.Click();
                }
            }
        }
    }

    private void LateUpdate() {

        // バトル中の時のみ
        switch (state) {
            // Only BATTLE runs the step below; PAUSE, SKILL_CUTIN, clear and result states skip
            // it, so timers, cooldowns and the lose check freeze during messages.
            case BattleState.BATTLE:
                break;
            default:
                return;
        }

        // Per-frame order: time count, camera follow on the front character and front enemy,
        // background loop, reach and cooldown updates, status refresh, then the lose check.
        mModel.CountTime();
		AutoFocusCamera.AutoFocus(mModel.GetVanguardChara());
		AutoFocusCamera.AutoFocusEnemy(mModel.GetVanguardEnemy());
		
        mModel.LoopBG();
        mModel.CheckReach();
        mModel.AddCoolTime();
        mModel.UpdateCharaStatus();
        mModel.CheckLoseBattle();

        // The rush condition is checked against the front character's local x and skipped when
        // there is no front character.
        if (mModel.GetVanguardChara() != null) {
            mModel.CheckRushConditionC(mModel.GetVanguardChara().transform.localPosition.x);
        }

        // Steps 2 and 14 wait for one attack; e.g. closing message 1 with now_tutorial_no at 1
        // raises it to 2 and resumes BATTLE, so this check then runs every frame with a required
        // count of 1.
        if (mModel.now_tutorial_no == 2) {
            mModel.CheckAttackOnce(mModel.now_tutorial_no, 1);
        }
        else if (mModel.now_tutorial_no == 14) {
            mModel.CheckAttackOnce(mModel.now_tutorial_no, 1);
        }
    }

    /**
     * バトル初期化
     */
    private void BattleInit() {
        // The completion callback is assigned before Init so it is in place when the model
        // finishes creating the battle; it then sets the dash sprite, rush label and enemy life
        // bar and starts the opening direction.
        mModel.OnCompleteCreate = delegate() {
            mModel.SetDashSprite();
            mModel.SetRushLabel();
            mModel.SetRestEnemyLifeBar();
            mModel.ShowQuestStartDirection();
        };
        mModel.Init();
    }


    /*---------------------------------
	 * チュートリアル命令
	 * ------------------------------*/
    /**
     * メッセージ表示
     */
    private void ShowMess(int tutorial_no) {
        // Freezing time and leaving BATTLE stops the LateUpdate step and makes every button
        // handler return early until EndMess resumes.
        Time.timeScale = 0;
        state = BattleState.PAUSE;
        mModel.tutorialLilyEntity.Show(tutorial_no);
    }

    private void EndMess(int tutorial_no) {

        // pauseしているが、BattleStateをBATTLEにしてるので、時間だけ戻す
        Time.timeScale = 1;

        // Time returns to speed 1 and the counter advances before the switch; the switch keys on
        // the message just closed, and chained cases show the new number, which ShowMess freezes
        // again.
        mModel.now_tutorial_no++;
        switch (tutorial_no) {
            // Cases 0, 2-4, 6, 7 and 10 chain straight into the next message; the others close the
            // entity and resume BATTLE, some also acting for the player.
            case 0:
                ShowMess(mModel.now_tutorial_no);
                break;
            case 1:
                state = BattleState.BATTLE;
                mModel.tutorialLilyEntity.gameObject.SetActive(false);
                break;
            case 2:
                ShowMess(mModel.now_tutorial_no);
                break;
            case 3:
                ShowMess(mModel.now_tutorial_no);
                break;
            case 4:
                ShowMess(mModel.now_tutorial_no);
                break;
            case 5:
                state = BattleState.BATTLE;
                mModel.tutorialLilyEntity.gameObject.SetActive(false);
                // Step 5 presses the boost button for the player; SP only levels up if the model
                // reports that it can.
                OnClickBoostButton();
                break;
            case 6:
                ShowMess(mModel.now_tutorial_no);
                break;
            case 7:
                ShowMess(mModel.now_tutorial_no);
                break;
            case 8:
                state = BattleState.BATTLE;
                mModel.tutorialLilyEntity.gameObject.SetActive(false);
                break;
            case 9:
                state = BattleState.BATTLE;
                mModel.tutorialLilyEntity.gameObject.SetActive(false);
                // Steps 9 and 12-14 switch the model's isStrongEnemy and isWeakEnemy flags between
                // fights.
                mModel.isStrongEnemy = false;
                break;
            case 10:
                ShowMess(mModel.now_tutorial_no);
                break;
            case 11:
                state = BattleState.BATTLE;
                mModel.tutorialLilyEntity.gameObject.SetActive(false);
                // Steps 11 and 14 tap the icon at list index 1; the state was set to BATTLE just
                // above, so IsOnBattle lets the call through.
                OnClickCharaIconButton(mModel.battleIconButtonList[1].gameObject);
                break;
            case 12:
                state = BattleState.BATTLE;
                mModel.tutorialLilyEntity.gameObject.SetActive(false);
                mModel.isWeakEnemy = true;
                break;
            case 13:
                state = BattleState.BATTLE;
                mModel.tutorialLilyEntity.gameObject.SetActive(false);
                mModel.isWeakEnemy = false;
                break;
            case 14:
                state = BattleState.BATTLE;
                mModel.tutorialLilyEntity.gameObject.SetActive(false);
                OnClickCharaIconButton(mModel.battleIconButtonList[1].gameObject);
                mModel.isWeakEnemy = true;
                break;
            case 15:
                // Step 15 is the message EndResult shows after the result screen; closing it moves
                // to the user registration scene.
                mModel.tutorialLilyEntity.gameObject.SetActive(false);
                NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_USER_REGIST, "top");
                break;
        }
    }

    /**
	 * [命令]ポーズボタンを押した
	 */
	private void OnClickPauseButton() {

        // Pausing needs both running time and BATTLE state, so a second press while paused does
        // nothing.
        if (Time.timeScale > 0) {

            if (!IsOnBattle()) {
                return;
            }

            SoundManager.Instance.PlaySE(SoundDefine.SE_WINDOW_OPEN);

            Time.timeScale = 0;
            state = BattleState.PAUSE;

            tmpPopup = CreateGameObject(pausePopupEntity, GameObject.Find("DirectionPanel"));
            tmpPopup.GetComponent<PausePopUpEntity>().Init(mModel.pQuest);
            // Retire clears the help character and returns to the quest area without a server
            // call.
            tmpPopup.GetComponent<PausePopUpEntity>().retireButton.onClickListener += delegate(GameObject obj) {
                SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
                NHSingletonMonoBehaviour<DataManager>.Instance.mHelpChara = null;
                NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_QUEST, "area");
            };
            tmpPopup.GetComponent<PausePopUpEntity>().resumeButton.onClickListener += delegate(GameObject obj) {
                SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
                Destroy(tmpPopup);
                // Resume restores now_time_scale, so a 2x dash speed survives the pause.
                Time.timeScale = now_time_scale;
                mModel.SetDashSprite();
                state = BattleState.BATTLE;
            };
            
        }

    }

    /**
     * [命令]ブーストボタンを押した
     */
    private void OnClickBoostButton() {


        if (!IsOnBattle()) {
            return;
        }

        if (mModel.mPSp.CheckLevelUp()) {
            SoundManager.Instance.PlaySE(SoundDefine.SE_SP_LVUP);
            mModel.LevelUpSP();
        } else {
            SoundManager.Instance.PlaySE(SoundDefine.SE_ALERT);
        }

    }

    /**
     * [命令]ペットボタンを押した
     */
    private void OnClickPetButton() {

        if (!IsOnBattle()) {
            return;
        }

        // The pet is revived if the model allows it; otherwise an alert sounds.
        if (mModel.isPetRevival()) {
            mModel.RevivalPet();
        } else {
            SoundManager.Instance.PlaySE(SoundDefine.SE_ALERT);
        }
    }

    /**
     * [命令]ダッシュボタンを押した
     */
    private void OnClickDashButton() {

        if (!IsOnBattle()) {
            return;
        }

        SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);


        // Speed cycles 1 → 2 → 1: from 2 the increment gives 3, which wraps to 1. The value
        // changes only while time is running.
        if (Time.timeScale > 0) {
            now_time_scale++;
            if (now_time_scale > 2) {
                now_time_scale = 1;
            }
            Time.timeScale = now_time_scale;
        }


        mModel.SetDashSprite();
    }

    /**
     * [命令]キャラボタンを押した
     */
    private void OnClickCharaIconButton(GameObject button) {

        if (!IsOnBattle()) {
            return;
        }

        int index = -1;
        // The friend icon is recognised by its GameObject name and mapped through the model; every
        // other icon carries its own index.
        if (button.name == "BattleFriendIcon") {
            index = mModel.GetFriendIndex();
        } else {
            index = button.GetComponent<BattleIconButton>().index;
            
        }

        //復活キャラか
        if (mModel.IsRevival(index)) {
            // Revival is checked first; a character is only tested for a skill when it is not
            // revivable.
            mModel.Revival(index);

            //必殺技キャラか
        } else if (mModel.IsSkill(index)) {
            //スキル発射可能か
            if (mModel.CheckReachSkill(index)) {
                SoundManager.Instance.PlaySE(SoundDefine.SE_UNIT_TAP);

                // The state becomes SKILL_CUTIN only with the debug stop flag set; otherwise it
                // stays BATTLE and the frame step keeps running during the cut-in.
                if (NHSingletonMonoBehaviour<DataManager>.Instance.is_debug_stop_time) {
                    state = BattleState.SKILL_CUTIN;
                }

                mModel.ShowSkillCutInDirection(index);
            } else {
                SoundManager.Instance.PlaySE(SoundDefine.SE_ALERT);
            }

            //復活でも必殺技でもない場合は警告音
        } else {
            SoundManager.Instance.PlaySE(SoundDefine.SE_ALERT);
        }
    }

    /// <summary>
    /// Called when the model reports the cut-in ended; it restores BATTLE and fires the skill.
    /// </summary>
    private void ExecSkill(int index) {
        state = BattleState.BATTLE;
        mModel.Skill(index);
    }

    /**
	 * バトル開始
	 */
    private void StartBattle() {
        // The state goes to BATTLE first; on the first or boss rush, ShowMess then pauses at once
        // for the current message, and the attack count is reset for CheckAttackOnce.
        state = BattleState.BATTLE;

        if (mModel.mPRush.IsBossRush()) {
            BGMUtil.PlayQuestBossBGM(1, 1);
        } else {
            BGMUtil.PlayQuestBGM(1);
        }

        if (mModel.mPRush.IsFiestRush() || mModel.mPRush.IsBossRush()) {
            ShowMess(mModel.now_tutorial_no);
            mModel.ResetAttackCount();
        }
    }

    /**
	 * ラッシュクリア
	 */
    private void RushClear() {
        // Leaving BATTLE stops the frame step while the wave clear direction plays.
        state = BattleState.RUSH_CLEAR;
        mModel.ShowWaveClearDirection();
    }

    /**
	 * バトル終了
	 */
    private void EndBattle(bool isWin) {
        if (isWin) {
            state = BattleState.QUEST_CLEAR;
            // Both outcomes reset time to 1, so a 2x dash speed does not carry into the clear
            // direction or the failed panel.
            Time.timeScale = 1;
            mModel.ShowQuestClearDirection();
        } else {
            state = BattleState.FAILD;
            Time.timeScale = 1;
            mModel.StopMotion();
            SoundManager.Instance.PlayBGMOneShot(SoundDefine.BGM_LOSE);
            ExecuteFailed();
        }
        
    }

    /**
	 * ウィン
	 */
    private void ExecuteWin() {
        // Posts the win. OK with error code 0 stores the result and DTO and returns to the quest
        // area; a nonzero code shows that error. TIMEOUT or FAILED shows a popup whose yes button
        // sends the request again, and any other status shows error 900001.
        Hashtable param = mModel.GetRequestParam();
        BattleWinApi api = CreateGameObject("Prefabs/Api/BattleWinApi", gameObject).GetComponent<BattleWinApi>();
        api.endRequestListener += delegate(string status) {
            if (status == "OK") {
                if (api.dto.errorCode == 0) {
                    NHSingletonMonoBehaviour<DataManager>.Instance.questResult = mModel.GetQuestResult();
                    NHSingletonMonoBehaviour<DataManager>.Instance.battleWinDto = api.dto;
                    NHSingletonMonoBehaviour<DataManager>.Instance.mHelpChara = null;
                    NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_QUEST, "area");
                } else {
                    ShowErrorPopUp(gameObject, api.dto.errorCode);
                }
            } else if (status == "TIMEOUT" || status == "FAILED") {
                CommonPopupEntity entity = CreatePopUp(1, gameObject);
                entity.SetTitleLabel(Define.POPUP_MES_ERROR_TITLE);
                entity.SetDetailLabel(Define.POPUP_MES_ERROR_DETAIL);
                entity.yesButton.onClickListener += delegate(GameObject obj) {
                    entity.Hide();
                    ExecuteWin();
                };
                entity.Show();
            } else {
                ShowErrorPopUp(gameObject, 900001);
            }
			Destroy(api.gameObject);
        };
        // Quest id, treasure and time come from the model's request table; money and exp come from
        // mQuest.
        api.Request((int)param["m_quest_id"], (int)mModel.mQuest.money, (int)mModel.mQuest.exp, (int)param["tresure"], (int)param["time"]);
    }

	/**
	 * リザルトを生成
	 */
	private void ExecuteResult(bool isWin) {
        if (isWin) {
            // On a win the curtain closes and the directions are destroyed before the result
            // screen appears.
            NHSingletonMonoBehaviour<SceneManager>.Instance.SetClosedCurtin();
            mModel.DeatroyDirection();
            ShowBattleResult();
        } else {
            ExecuteFailed();
		}
	}

    /**
	 * ロジックパートで失敗したとき
	 */
    private void ExecuteFailed() {
        // The panel is placed under DirectionPanel and initialised with the quest result; the
        // retire handler is the one that acts.
        tmpFailedEntity = CreateGameObject(resultFailedEntityPrefab, GameObject.Find("DirectionPanel"));
        ResultFailedEntity entity = tmpFailedEntity.GetComponent<ResultFailedEntity>();
        entity.Init(mModel.GetQuestResult());
        entity.retireButton.onClickListener += delegate(GameObject obj) {
            SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
            NHSingletonMonoBehaviour<SceneManager>.Instance.SetClosedCurtin();
            // The API timestamp is refreshed before Retire sends the lose request.
            TimeUtil.UpdateApiTimeStamp();
            Retire();
        };
        entity.shopButton.onClickListener += delegate(GameObject obj) {
        };
        entity.continueButton.onClickListener += delegate(GameObject obj) {
        };

    }

    /**
	 * リタイア
	 */
    private void Retire() {
        // Same response handling as ExecuteWin, but it stores battleLoseDto, and money and exp
        // come from the request table; the retry popup calls Retire again.
        Hashtable param = mModel.GetRequestParam();
        BattleLoseApi api = CreateGameObject("Prefabs/Api/BattleLoseApi", gameObject).GetComponent<BattleLoseApi>();
        api.endRequestListener += delegate(string status) {
            if (status == "OK") {
                if (api.dto.errorCode == 0) {
                    NHSingletonMonoBehaviour<DataManager>.Instance.questResult = mModel.GetQuestResult();
                    NHSingletonMonoBehaviour<DataManager>.Instance.battleLoseDto = api.dto;
                    NHSingletonMonoBehaviour<DataManager>.Instance.mHelpChara = null;
					NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_QUEST, "area");
                } else {
                    ShowErrorPopUp(gameObject, api.dto.errorCode);
                }
            } else if (status == "TIMEOUT" || status == "FAILED") {
                CommonPopupEntity entity = CreatePopUp(1, gameObject);
                entity.SetTitleLabel(Define.POPUP_MES_ERROR_TITLE);
                entity.SetDetailLabel(Define.POPUP_MES_ERROR_DETAIL);
                entity.yesButton.onClickListener += delegate(GameObject obj) {
                    entity.Hide();
                    Retire();
                };
                entity.Show();
            } else {
                ShowErrorPopUp(gameObject, 900001);
            }
        };
        api.Request((int)param["m_quest_id"], (int)param["money"], (int)param["exp"]);
    } 

	public override void NoDiaToShop() {
	}

    /**
	 * コンティニュー
	 */
    private void ContinueBattle() {
        // Revives and repositions all characters, fills and levels SP, rebuilds the icon buttons,
        // repositions enemies and clears KB icons.
        mModel.RevivalAllChara();
        mModel.SetPosAllChara();
        mModel.mPSp.SetMaxSP();
        mModel.LevelUpSP();
        mModel.SetBattleIconButton();
        mModel.SetPetIconButton();
        mModel.SetPosAllEnemy();
        mModel.ClearAllKBIcon();
        mModel.SetDashSprite();
    }

    /**
	 * コンティニュー時に間隔をあける
	 */
    private IEnumerator SetBattleStartWait(float wait) {
        // Waits in scaled time, then removes the failed panel and restarts through StartBattle.
        yield return new WaitForSeconds(wait);
        Destroy(tmpFailedEntity);
        StartBattle();
    }
    
    /**
	 * バトル中か
	 */
    private bool IsOnBattle() {
        // Only BATTLE counts; every other state blocks the button handlers.
        switch (state) {
            case BattleState.BATTLE:
                return true;
        }
        return false;
    }

    /**
	 * バトルの結果表示
	 */
    private void ShowBattleResult() {
        //今回だけ特別に
        NHSingletonMonoBehaviour<DataManager>.Instance.questResult = mModel.GetQuestResult();
        // The win data is built here rather than taken from a server response: a new BattleWinDto
        // holding one treasure reward with the fixed values below.
        NHSingletonMonoBehaviour<DataManager>.Instance.battleWinDto = new BattleWinDto();
        NHSingletonMonoBehaviour<DataManager>.Instance.battleWinDto.tresureRewordList = new List<GetReward>();
        GetReward getReward = new GetReward();
        getReward.kind = 4;
        getReward.item_id = 19;
        getReward.num = 1;
        getReward.add_status = 1;
        NHSingletonMonoBehaviour<DataManager>.Instance.battleWinDto.tresureRewordList.Add(getReward);


        GameObject resultObj = CreateGameObject(battleResultEntity, gameObject);
        // Shifted by -10 on z.
        AddPositionZ(resultObj,-10f);

        BattleResultEntity resultEntity = resultObj.GetComponent<BattleResultEntity>();
        // Closing the result destroys it and hands over to EndResult.
        resultEntity.listener += delegate() {

            Destroy(resultObj);
            EndResult();
        };
        resultEntity.Init();
    }

    private void EndResult() {

        // Clears the stored result so Update's questResult guard stops blocking input, then shows
        // message 15, whose end leaves the scene.
        NHSingletonMonoBehaviour<DataManager>.Instance.questResult = null;
        NHSingletonMonoBehaviour<DataManager>.Instance.battleWinDto = null;

        mModel.tutorialLilyEntity.Show(15);
    }

}
