/*
 * Runs the quest edit scene, where the player picks a party, a helper and a pet before starting a
 * battle. Start sets up the scene and wires every button; most handlers put the screen into an
 * edit mode by setting deckEntity.isChenge, create a temporary editor entity, and then leave edit
 * mode when its OK button is pressed. Party and pet changes are sent through API objects that are
 * created per request and destroyed when their listener finishes; TIMEOUT or FAILED results offer
 * a retry. Battle start first checks the character limit, AP and BP. It then closes the curtain
 * and, when the curtain animation ends, runs the RequestBattleStart coroutine.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// エリア選択
/// </summary>
public class QuestEditAction : RootAction
{
	/// <summary>
	/// モデル
	/// </summary>
	private QuestEditModel mModel;

	/// <summary>
	/// もどるボタン
	/// </summary>
	public UIButton backButton;
	
	/// <summary>
	/// バトル開始ボタン
	/// </summary>
	public UIButton battleStartButton;

    /// <summary>
    /// Holds the party list, the friend and pet icons, and the isChenge flag. Every handler in this
    /// class reads isChenge as an edit-mode lock: while it is true, taps on other icons return
    /// early.
    /// </summary>
    public DeckEntity deckEntity;

    /// <summary>
    /// Hidden whenever an editor is open and shown again when that editor closes. Its localPosition
    /// is where each editor entity is created.
    /// </summary>
    public GameObject changeParty;

	/// <summary>
	/// エリア詳細
	/// </summary>
	public QuestDetailEntity questDetailEntity;
	
	/// <summary>
	/// バトルスタートの演出
	/// </summary>
	public GameObject battleStartDirection;
	/// <summary>
	/// Created once in Start from the battleStartDirection prefab. It is shown by
	/// RequestBattleStart and hidden again by EndPopup.
	/// </summary>
	private BattleStartDirection bsDirection;

    /// <summary>
    /// Its sprite is replaced in Start only when the current stage's kind is 4; otherwise it keeps
    /// whatever sprite it already had.
    /// </summary>
    public UI2DSprite bg2DSprite;
	
	/// <summary>
	/// Editor used for both party and pet editing, created again on each open. It stays null until
	/// the first party or pet tap, yet OnClickPartyIcon, SetIconEvents and the advice and clear
	/// handlers all dereference it.
	/// </summary>
	private ChangeCharaEntity changeCharaEntity;
    /// <summary>
    /// Helper editor created by the friend icon handler; EndBPHeal refreshes its BP display only
    /// when this is non-null.
    /// </summary>
    private ChangeHelpEntity changeHelpEntity;
	
	/// <summary>
	/// Model Init runs before any handler is attached, because the AP and BP add buttons near the
	/// end of Start reach into mModel.
	/// </summary>
	private void Start ()
	{
        SceneManager scene = NHSingletonMonoBehaviour<SceneManager>.Instance;
        scene.HydeLoading();
        DataManager.Instance.isLoading = false;

		bsDirection = CreateGameObject(battleStartDirection, this.gameObject).GetComponent<BattleStartDirection>();

        SoundManager.Instance.PlayBGM(SoundDefine.BGM_MAP);

		mModel = GetComponent<QuestEditModel>();
		mModel.Init();

        MStage mStage = DataManager.Instance.GetMStage(DataManager.Instance.nowPQuest.m_stage_id);
        if (mStage.kind == 4)
        {
            // Week numbers above 3 have 3 subtracted once, so a week number of 5 gives 2, which
            // the D3 format turns into "tresure_bg_002"; values 1 to 3 are used as they are.
            int weekNum = TimeUtil.GetWeekNum() <= 3 ? TimeUtil.GetWeekNum() : TimeUtil.GetWeekNum() - 3;
            string bgName = "tresure_bg_" + weekNum.ToString("D3");
            bg2DSprite.sprite2D = ResourcesLoader.Load2DSprite(bgName, "bg", (int)bg2DSprite.width, (int)bg2DSprite.height);
        }

		questDetailEntity.Init(DataManager.Instance.nowPQuest);
		
		backButton.onClickListener += (obj) => {
			OnClickBackButton();	
		};
		
		battleStartButton.onClickListener += (obj) => {
			OnClickBattleStartButton();
		};

		changeCharaEntity = null; 
        changeHelpEntity = null;

        // item is declared inside the loop body, so each click closure captures its own
        // PartyEntity rather than the last one.
        for (int i = 0; i < deckEntity.partyEntityList.Count; i++)
        {
            PartyEntity item = deckEntity.partyEntityList[i];
            item.OnClickPartyIcon = OnClickPartyIcon;
            item.button.onClickListener += (obj) =>
            {
                if (deckEntity.isChenge)
                {
                    return;
                }

                SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);

                // Entering edit mode comes first, so that ChangeButtonEnable(false) disables the
                // back button, marks a popup as open and turns party colliders on.
                deckEntity.isChenge = true;
                ChangeButtonEnable(! deckEntity.isChenge);
                deckEntity.SetActiveSlideButton(false);

                // A fresh editor is created on each open, so the OK listener below is attached to
                // the new instance only.
                changeCharaEntity = deckEntity.CreateChangeEntity(this.gameObject, changeParty.transform.localPosition);
                changeParty.SetActive(false);

                changeCharaEntity.okButton.onClickListener += (obj2) =>
                {
                    // When the first chara id of the edited party is 0, an alert popup is shown
                    // and the handler returns; isChenge stays true and the editor stays open.
                    if (changeCharaEntity.partyEntity.GetTCharaIdList()[0] == 0)
                    {
                        SoundManager.Instance.PlaySE(SoundDefine.SE_ALERT);
                        ShowSingleClosePopUp(Define.POPUP_MES_CHARA_LIST_TITLE, Define.POPUP_MES_CHARA_PARTY_ERROR);
                        return;
                    }

                    SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
                    deckEntity.isChenge = false;
                    ChangeButtonEnable(! deckEntity.isChenge);

                    // The deck is written to DataManager before the request, using the same id
                    // list that RequestCharaChangePartyApi sends.
                    DataManager.Instance.SetDeck(item.deck_no, item.GetTCharaIdList());
                    TimeUtil.UpdateApiTimeStamp();
                    RequestCharaChangePartyApi(item);
                };

                changeCharaEntity.InitParty(item);
                // Hands SetIconEvents to the editor so it can attach click handlers to its
                // character icons.
                changeCharaEntity.InitListener = SetIconEvents;

                item.ResetParty();
                
                deckEntity.friendIconEntity.SetMask(true);
                deckEntity.petIconEntity.SetMask(true);

                // The clear and advice buttons are visible only during party editing. A successful
                // party save hides them again, and so does the end of Start.
                deckEntity.clearDeckButton.gameObject.SetActive(true);
                deckEntity.adviceButton.gameObject.SetActive(true);
            };
		}

        // Works on the party currently in view. Its content is replaced with the advice deck, the
        // editor icons are rebuilt from it, and the totals are recomputed.
        deckEntity.adviceButton.onClickListener += (obj) =>
        {
            SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
            deckEntity.isChenge = true;
            ChangeButtonEnable(! deckEntity.isChenge);
            PartyEntity entity = deckEntity.GetNowPartyEntity();
            entity.SetAdviceDeck();

            changeCharaEntity.AllIconClear();
            changeCharaEntity.InitParty(entity);
            changeCharaEntity.InitListener = SetIconEvents;

            deckEntity.SetTotalParam();
        };

		// Clearing is allowed only in edit mode; after the clear, the selection highlights and the
		// total parameters are refreshed to match the cleared party.
		deckEntity.clearDeckButton.onClickListener += (obj) =>
        {
            if (deckEntity.isChenge == false)
            {
                return;
            }

            SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);

            changeCharaEntity.partyEntity.ClearDeck();
            changeCharaEntity.UpdateAllSelection();

            deckEntity.SetTotalParam();
        };

        deckEntity.leftButton.onClickListener += (obj) =>
        {
            // The select sound plays only when a scroll in that direction is possible, but
            // ScrollParty is called either way.
            if (deckEntity.isScrollEnable(false))
            {
                SoundManager.Instance.PlaySE(SoundDefine.SE_CHARA_SELECT);
            }

            deckEntity.ScrollParty(-1);
        };

        deckEntity.rightButton.onClickListener += (obj) =>
        {
            if (deckEntity.isScrollEnable(true))
            {
                SoundManager.Instance.PlaySE(SoundDefine.SE_CHARA_SELECT);
            }

            deckEntity.ScrollParty(1);
        };

		deckEntity.SetAllDeck();

        // In this case the helper is a fixed character built from the id below. Its username is
        // set to its name, and it is stored as mHelpChara so the battle start request sends its
        // help_type.
        if (RestrictionUtil.IsLilyHelp())
        {
            // 軽減用キャラ
            int t_chara_id = 19;
            TChara t_chara = new TChara(t_chara_id);
            PChara lilypChara = new PChara(t_chara);
            lilypChara.username = lilypChara.name;
            DataManager.Instance.mHelpChara = lilypChara;
            deckEntity.friendIconEntity.InitParty(lilypChara);

            // ボタンは押せないようにしておく
            deckEntity.friendIconEntity.button.enabled = false;
        }
        else
        {
            // Otherwise any helper left from earlier is cleared each time the scene starts.
            DataManager.Instance.mHelpChara = null;
            deckEntity.friendIconEntity.InitParty(null);
        }

        deckEntity.friendIconEntity.button.onClickListener += (obj) =>
        {
            if (deckEntity.isChenge)
            {
                return;
            }

            SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);

            deckEntity.isChenge = true;
            ChangeButtonEnable(! deckEntity.isChenge);
            // This must come after ChangeButtonEnable, which has just turned party colliders on
            // because isChenge is true; helper editing needs them off.
            deckEntity.SetPartyCollider(false);
            deckEntity.SetActiveSlideButton(false);

            deckEntity.SetMask(true);
            deckEntity.petIconEntity.SetMask(true);
           
            changeParty.SetActive(false);
            changeHelpEntity = deckEntity.CreateChangeHelpEntity(this.gameObject, changeParty.transform.localPosition);
            changeHelpEntity.InitIcon(deckEntity.friendIconEntity);

            changeHelpEntity.mBPEntity.SetParam();
            // All listeners in this handler attach to the newly created changeHelpEntity, so
            // reopening the helper editor does not stack them on an old instance.
            changeHelpEntity.mBPEntity.addButton.onClickListener += (obj2) =>
            {
                SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
                ShowNoBPPopUp(true);
            };

            changeHelpEntity.mHelpButton.onClickListener += (obj2) =>
            {
                SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
                changeHelpEntity.ShowHelpList();
            };

            changeHelpEntity.mOtherButton.onClickListener += (obj2) =>
            {
                SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
                changeHelpEntity.ShowOtherList();
            };

            changeHelpEntity.mOkButton.onClickListener += (obj2) =>
            {
                SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
                deckEntity.isChenge = false;
                ChangeButtonEnable(!deckEntity.isChenge);

                // mHelpChara is read later by the BP check in OnClickBattleStartButton and by
                // RequestBattleStart. A null here means the battle starts with no helper.
                if (deckEntity.friendIconEntity.pChara != null)
                {
                    DataManager.Instance.mHelpChara = deckEntity.friendIconEntity.pChara;
                }
                else
                {
                    DataManager.Instance.mHelpChara = null;
                }

                deckEntity.DestoryChangeHelpEntity();
                deckEntity.SetActiveSlideButton(true);

                deckEntity.SetMask(false);
                deckEntity.petIconEntity.SetMask(false);
                
                changeParty.SetActive(true);
            };

            // iconEntity is declared per iteration, so each helper or other-list icon selects
            // itself.
            for(int i = 0; i < changeHelpEntity.allHelpIconEntityList.Count; i++)
            {
                CharaIconEntity iconEntity = changeHelpEntity.allHelpIconEntityList[i];
                iconEntity.button.onClickListener += (obj2) =>
                {
                    SoundManager.Instance.PlaySE(SoundDefine.SE_CHARA_SELECT);
                    changeHelpEntity.SelectIcon(iconEntity);
                };
            }

            for (int i=0;i<changeHelpEntity.allOtherIconEntityList.Count;i++)
            {
                FriendIconButton iconEntity = changeHelpEntity.allOtherIconEntityList[i];
                iconEntity.button.onClickListener += (obj2) =>
                {
                    SoundManager.Instance.PlaySE(SoundDefine.SE_CHARA_SELECT);
                    changeHelpEntity.SelectIcon(iconEntity);
                };
            }
		};

        TPet tPet = DataManager.Instance.GetNowTPet();
        PPet pPettPet = null;
        // The pet icon gets a PPet wrapping the current TPet, or null when there is none.
        if (tPet != null)
        {
            pPettPet = new PPet(tPet);
        }
        deckEntity.petIconEntity.InitParty(pPettPet);

        deckEntity.petIconEntity.button.onClickListener += (obj) =>
        {
            if (deckEntity.isChenge)
            {
                return;
            }

            SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);

            deckEntity.isChenge = true;
            ChangeButtonEnable(!deckEntity.isChenge);
            // As in the friend handler, this overrides the colliders that ChangeButtonEnable just
            // turned on.
            deckEntity.SetPartyCollider(false);
            deckEntity.SetActiveSlideButton(false);
            deckEntity.SetMask(true);
            deckEntity.friendIconEntity.SetMask(true);

            changeCharaEntity = deckEntity.CreateChangeEntity(this.gameObject, changeParty.transform.localPosition);
            changeParty.SetActive(false);

            // Unlike the party OK handler, no slot check runs here; the editor stays until
            // RequestCharaChangePetApi reports success.
            changeCharaEntity.okButton.onClickListener += (obj2) =>
            {
                SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);

                deckEntity.isChenge = false;
                ChangeButtonEnable(!deckEntity.isChenge);
                TimeUtil.UpdateApiTimeStamp();
                RequestCharaChangePetApi();
            };

            changeCharaEntity.InitPetIcon(deckEntity.petIconEntity);
            changeCharaEntity.InitListener = SetIconEvents;
        };

		mModel.apEntity.addButton.onClickListener += (obj) =>
		{
            SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
			// The true argument is passed from the AP and BP add buttons, while the battle start
			// checks pass false.
			ShowNoAPPopUp(true);
		};
		
		mModel.bpEntity.addButton.onClickListener += (obj) =>
		{
            SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
			ShowNoBPPopUp(true);
		};

		deckEntity.clearDeckButton.gameObject.SetActive(false);
        deckEntity.adviceButton.gameObject.SetActive(false);
	}

    /// <summary>
    /// パーティ変更API
    /// </summary>
    private void RequestCharaChangePartyApi(PartyEntity item)
    {
        // A new API object is created for each call, and its listener destroys that object once it
        // has handled any status.
        GameObject apiObject = CreateGameObject("Prefabs/Api/CharaChangePartyApi", gameObject);
        CharaChangePartyApi apiObj = apiObject.GetComponent<CharaChangePartyApi>();
        apiObj.endRequestListener += (status) =>
        {
        	// Success needs both an "OK" status and errorCode 0. Only then is the editor
        	// destroyed, the masks removed and the advice and clear buttons hidden.
        	if (status == "OK")
        	{
        		if (apiObj.dto.errorCode == 0)
                {
                    deckEntity.DestoryChangeCharaEntity();
                    deckEntity.SetActiveSlideButton(true);
                    
                    changeParty.SetActive(true);
                    deckEntity.friendIconEntity.SetMask(false);
                    deckEntity.petIconEntity.SetMask(false);

                    deckEntity.clearDeckButton.gameObject.SetActive(false);
                    deckEntity.adviceButton.gameObject.SetActive(false);
        		}
        		else
        		{
                    ShowErrorPopUp(gameObject, apiObj.dto.errorCode);
        		}
			}
            else if (status == "TIMEOUT" || status == "FAILED")
            {
                string message = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;
                CommonPopupEntity popupEntity = CreatePopUp(1, gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, message, "str_retry");
                popupEntity.yesButton.onClickListener += (obj) =>
                {
                    SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
                    popupEntity.Hide();
                    // Retrying calls this method again with the same item. This builds a new API
                    // object, while the current one is still destroyed below.
                    RequestCharaChangePartyApi(item);
                };

                popupEntity.Show();
            }
        	else 
			{
				//予期しないエラー（ 通信環境の悪い所でとりあえず落ちないように ） 
                ShowErrorPopUp(gameObject, 900001);
			}

            Destroy(apiObj.gameObject);
        };

        // The listener is attached before Request is called.
        apiObj.Request(item.deck_no, item.GetTCharaIdList());
    } 

    private void RequestCharaChangePetApi()
    {
        GameObject apiObject = CreateGameObject("Prefabs/Api/CharaChangePetApi", gameObject);
        CharaChangePetApi apiObj = apiObject.GetComponent<CharaChangePetApi>();
        apiObj.endRequestListener += (status) =>
        {
        	if (status == "OK")
        	{
        		if (apiObj.dto.errorCode == 0)
                {
                    deckEntity.DestoryChangeCharaEntity();
                    deckEntity.SetActiveSlideButton(true);
                    deckEntity.SetMask(false);
                    deckEntity.friendIconEntity.SetMask(false);
                    
                    changeParty.SetActive(true);
        		}
        		else
        		{
                    ShowErrorPopUp(gameObject, apiObj.dto.errorCode);
        		}
			}
            else if (status == "TIMEOUT" || status == "FAILED")
            {
                string message = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;
                CommonPopupEntity popupEntity = CreatePopUp(1, gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, message, "str_retry");
                popupEntity.yesButton.onClickListener += (obj) =>
                {
                    SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
                    popupEntity.Hide();
                    RequestCharaChangePetApi();
                };

                popupEntity.Show();
            }
        	else 
			{
				//予期しないエラー（ 通信環境の悪い所でとりあえず落ちないように ） 
                ShowErrorPopUp(gameObject, 900001);
			}

            Destroy(apiObj.gameObject);
        };

        // When no pet is set, the id sent is 0.
        ulong p_pet_id = 0;
        if (deckEntity.petIconEntity.pPet != null)
        {
            p_pet_id = deckEntity.petIconEntity.pPet.id;
        }
        apiObj.Request(p_pet_id);
    }
 
    /// <summary>
    /// Attached to every PartyEntity in Start. It finds the first editor icon whose pChara id
    /// matches t_chara_id, toggles its selection and recomputes totals, but only in edit mode. If
    /// nothing matches, nothing happens.
    /// </summary>
    private void OnClickPartyIcon(ulong t_chara_id)
    {
        foreach (CharaIconEntity iconEntity in changeCharaEntity.allIconEntityList)
		{
			if (iconEntity.pChara.id == t_chara_id)
            {
                if (deckEntity.isChenge == false)
                {
                    return;
                }

                SoundManager.Instance.PlaySE(SoundDefine.SE_CHARA_SELECT);
                changeCharaEntity.SelectIcon(iconEntity);
                deckEntity.SetTotalParam();
                break;
            }
		}
    }

    /// <summary>
    /// May run several times on the same editor. Icons that IsButtonEvent reports as already having
    /// a handler are skipped, so one tap never fires SelectIcon twice.
    /// </summary>
    private void SetIconEvents(bool is_fadeout)
    {
        for (int i = 0; i < changeCharaEntity.allIconEntityList.Count; i++)
		{
			CharaIconEntity iconEntity = changeCharaEntity.allIconEntityList[i];

            if (iconEntity.button.IsButtonEvent())
            {
                continue;
            }

			iconEntity.button.onClickListener += (obj3) =>
			{
                if (deckEntity.isChenge == false)
                {
                    return;
                }

                SoundManager.Instance.PlaySE(SoundDefine.SE_CHARA_SELECT);
				changeCharaEntity.SelectIcon(iconEntity);
                deckEntity.SetTotalParam();
            };
        }
    }

	/// <summary>
	/// The escape input follows the same path as the back button, including its curtain check.
	/// </summary>
	private void Update()
	{
		if (CheckInputEscape())
		{
			OnClickBackButton();
		}
	}

	/// <summary>
	/// Does nothing while the curtain is closed. Stage kind 4 returns to the previous scene; any
	/// other kind fades over 0.3 seconds and opens the quest scene's "area" after 0.5 seconds.
	/// </summary>
	private void OnClickBackButton()
	{
		if (NHSingletonMonoBehaviour<SceneManager>.Instance.IsCurtin())
		{
			return;
		}
		
        SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
        MStage mstage = DataManager.Instance.GetMStage(DataManager.Instance.nowPQuest.m_stage_id);
        if (mstage.kind == 4)
        {
            NHSingletonMonoBehaviour<SceneManager>.Instance.PrevScene();
        }
        else
        {
            NHSingletonMonoBehaviour<SceneManager>.Instance.fadeOutDirection.FadeIn(0.3f, true);
            NHSingletonMonoBehaviour<SceneManager>.Instance.GoToSceneWait(0.5f, Define.SCENE_QUEST, "area");
        }
	}
	
	/// <summary>
	/// Checks run in this order: the curtain, then the character limit, then the deck number is
	/// saved, then AP. With use_ap 10 and a current AP of 12, the battle can go ahead. With a
	/// current AP of 5 and max_ap 20, the AP popup is shown. With max_ap 8, the level message is
	/// shown instead.
	/// </summary>
	private void OnClickBattleStartButton()
	{
		if (NHSingletonMonoBehaviour<SceneManager>.Instance.IsCurtin())
		{
			return;
		}

        SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER_2);

        // キャラ保持数チェック
        if (CheckCharaMax())
        {
            ShowCharaMaxPopUp();
            return;
        }

        PlayerPrefsUtil.SaveInt(Define.PREFS_KEY_DECK_NO, deckEntity.GetNowDeckNo());
		if (DataManager.Instance.nowPQuest.use_ap <= DataManager.Instance.GetTUser().GetNowAp())
		{
			//優先BP消費がない場合
			if (DataManager.Instance.mHelpChara != null && ! RestrictionUtil.IsLilyHelp() && DataManager.Instance.GetTUser().bp < 1)
			{
				ShowNoBPPopUp(false);
			}
			else
			{
				PlayBattle();
			}
		}
		else if(DataManager.Instance.nowPQuest.use_ap > DataManager.Instance.GetTUser().max_ap)
		{
			//AP最大値＞消費AP（APマックスにしてもスタートできない）
			CommonPopupEntity popupEntity = CreatePopUp(1, gameObject);
			popupEntity.SetTitleLabel(Define.POPUP_MES_QUEST_NO_AP_TITLE);
			popupEntity.SetDetailLabel("このエリアを進めるには\nLvが不足しています。");
			popupEntity.yesButton.onClickListener += (obj) =>
			{
				popupEntity.Hide();
			};
					
			popupEntity.Show();	
		}
		else
		{
			//AP回復（回復画面の表示）
            ShowNoAPPopUp(false);
		}
		
	}

    private IEnumerator RequestBattleStart()
    {
        // The short wait comes before the start direction is shown and the request is sent.
        yield return new WaitForSeconds(0.2f);
        bsDirection.gameObject.SetActive(true);
		bsDirection.WaitLoad();

        GameObject apiObject = CreateGameObject("Prefabs/Api/BattleStartApi", gameObject);

        BattleStartApi apiObj = apiObject.GetComponent<BattleStartApi>();
        apiObj.endRequestListener += (status) =>
        {
        	if (status == "OK")
        	{
        		if (apiObj.dto.errorCode == 0)
        		{
                    NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_QUEST_BATTLE);
				}
				else
				{
					ShowErrorPopUp(gameObject, apiObj.dto.errorCode);
				}
			}
            else if (status == "TIMEOUT" || status == "FAILED")
            {
                string message = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;
                CommonPopupEntity popupEntity = CreatePopUp(1, gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, message, "str_retry");
                popupEntity.yesButton.onClickListener += (obj) =>
                {
                    SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
                    popupEntity.Hide();
                    // A retry restarts the whole coroutine, so the wait and the direction display
                    // run again before a new API object is made.
                    StartCoroutine(RequestBattleStart());
                };

                popupEntity.Show();
            }
        	else 
			{
				//予期しないエラー（ 通信環境の悪い所でとりあえず落ちないように ）
                ShowErrorPopUp(gameObject, 900001);
			}

            Destroy(apiObj.gameObject);
        };

        // friend_use and t_help_user_id stay 0 when there is no helper or IsLilyHelp is true.
        // help_type is taken from any helper that is set, and defaults to "none" otherwise.
        int friend_use = 0;
        ulong t_help_user_id = 0;
        string help_type = "none";
        if (DataManager.Instance.mHelpChara != null)
        {
            if (! RestrictionUtil.IsLilyHelp())
            {
                // 軽減用キャラではない時
                friend_use = 1;
                t_help_user_id = DataManager.Instance.mHelpChara.t_user_id;
            }

            help_type = DataManager.Instance.mHelpChara.help_type;
        }
        apiObj.Request(DataManager.Instance.nowPQuest.m_quest_id, friend_use, t_help_user_id, help_type);
    }

	public void PlayBattle()
	{
        StopWatch.Start();
		
		//カーテンを閉じて、通信してから次へ
		NHSingletonMonoBehaviour<SceneManager>.Instance.CloseCurtin();

		// OnAnimationComplete is assigned rather than added, so it replaces any earlier curtain
		// callback; the API timestamp is updated before the request begins.
		NHSingletonMonoBehaviour<SceneManager>.Instance.curtinAE.anim.OnAnimationComplete = () =>
		{
            TimeUtil.UpdateApiTimeStamp();
            StartCoroutine(RequestBattleStart());
		};
	}
	
	public override void EndAPHeal ()
	{
		mModel.apEntity.SetParam();		
	}
	
	/// <summary>
	/// The helper editor's BP display is refreshed too, so a BP top-up made from its add button
	/// shows up there.
	/// </summary>
	public override void EndBPHeal ()
	{
		mModel.bpEntity.SetParam();

        if (changeHelpEntity != null)
        {
            changeHelpEntity.mBPEntity.SetParam();
        }
	}
	
	/// <summary>
	/// Hides the battle start direction. If the curtain is closed, it reopens it and then hides it
	/// once the animation ends, again replacing the curtain callback.
	/// </summary>
	public override void EndPopup (bool isCancel)
	{

        bsDirection.gameObject.SetActive(false);

        if (NHSingletonMonoBehaviour<SceneManager>.Instance.IsCurtin())
        {
            //幕を開けてから
            NHSingletonMonoBehaviour<SceneManager>.Instance.OpenCurtin();
            NHSingletonMonoBehaviour<SceneManager>.Instance.curtinAE.anim.OnAnimationComplete = () =>
			{
                NHSingletonMonoBehaviour<SceneManager>.Instance.HydeCurtin();
			};
		}
	}

    /// <summary>
    /// Callers pass !isChenge. Outside edit mode, the back button is enabled and isPopup is false.
    /// In edit mode, the back button is disabled, isPopup is true and party colliders are turned
    /// on.
    /// </summary>
    public void ChangeButtonEnable(bool flg)
    {
        backButton.isEnabled = flg;
        DataManager.Instance.isPopup = !flg;

        deckEntity.SetPartyCollider(deckEntity.isChenge);
    }
}
