/*
 * Runs the party edit screen shown before a quest battle. Start builds the screen from the current
 * quest in DataManager and attaches closures to the buttons and icons. A shared isChenge flag on
 * deckEntity marks when a party, helper or pet overlay is open; while it is set, the entry buttons
 * for those overlays ignore clicks. Party and pet changes are saved through one-shot API objects,
 * and only an OK reply with error code 0 closes the overlay. Battle start checks the character
 * limit, AP and BP, closes the curtain, and then requests the battle once the curtain animation
 * ends.
 */
using UnityEngine;
using System.Collections;

public class QuestEditAction2 : RootAction
{
	/// <summary>
	/// Taken from this GameObject and initialised in Start. It supplies the AP and BP widgets that
	/// the heal callbacks redraw.
	/// </summary>
	private QuestEditModel mModel;
	/// <summary>
	/// Panel of the previous screen, found by name. It stays null when the panel or its component
	/// is missing, and OnClickBackButton then falls back to loading a scene.
	/// </summary>
	private QuestAreaAction2 m_QuestArea;

	public UIButton backButton;
	public UIButton battleStartButton;
	public DeckEntity deckEntity;
	public GameObject changeParty;
	public QuestDetailEntity questDetailEntity;
	public GameObject battleStartDirection;
	/// <summary>
	/// Created once from the battleStartDirection prefab under this object. RequestBattleStart
	/// shows it and EndPopup hides it, so it is never created again.
	/// </summary>
	private BattleStartDirection bsDirection;
	public UI2DSprite bg2DSprite;

	// 一時的なエンティティ
	private ChangeCharaEntity changeCharaEntity;
	/// <summary>
	/// Both overlays stay null until their icon is clicked. EndBPHeal checks the helper overlay for
	/// null before refreshing its BP widget.
	/// </summary>
	private ChangeHelpEntity changeHelpEntity;

	private void Start()
	{
		NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;

		// 一つ前のCanvasのQuestAreaActionを取ってくる
		GameObject areaPanel = GameObject.Find("AreaPanel");

		// A missing panel is only logged. m_QuestArea then stays null and the back button uses the
		// scene-load path.
		if (areaPanel == null)
		{
			Debug.LogError("AreaPanel Null");
		}
		else
		{
			m_QuestArea = areaPanel.GetComponent<QuestAreaAction2>();
			if (m_QuestArea == null)
			{
				Debug.LogError("m_QuestArea Null");
			}
		}

		bsDirection = CreateGameObject(battleStartDirection, gameObject).GetComponent<BattleStartDirection>();

		SoundManager.Instance.PlayBGM(SoundDefine.BGM_MAP);

		mModel = GetComponent<QuestEditModel>();
		mModel.Init();

		MStage stage = NHSingletonMonoBehaviour<DataManager>.Instance.GetMStage(NHSingletonMonoBehaviour<DataManager>.Instance.nowPQuest.m_stage_id);
		if (stage.kind == 4)
		{
			// Folds the week number above 3 down by 3: a week of 5 gives 2, and 2 is used as is.
			// D3 zero-pads the value, so 2 loads the sprite tresure_bg_002 sized to the existing
			// sprite.
			int wNum = (TimeUtil.GetWeekNum() <= 3) ? TimeUtil.GetWeekNum() : (TimeUtil.GetWeekNum() - 3);
			string sprite_name = "tresure_bg_" + wNum.ToString("D3");
			bg2DSprite.sprite2D = ResourcesLoader.Load2DSprite(sprite_name, "bg", bg2DSprite.width, bg2DSprite.height);
		}

		// クエスト情報初期化
		questDetailEntity.Init(NHSingletonMonoBehaviour<DataManager>.Instance.nowPQuest);

		// The back and battle buttons go through the same methods that the escape key and the
		// curtain logic use.
		backButton.onClickListener += ((GameObject obj) => {
			OnClickBackButton();
		});
		battleStartButton.onClickListener += ((GameObject obj) => {
			OnClickBattleStartButton();
		});

		changeCharaEntity = null;

		changeHelpEntity = null;

		// Each party slot gets the icon callback and a handler that opens the character overlay
		// for that slot. The closure captures the loop-local entity, so each handler edits and
		// saves its own deck_no.
		for (int i = 0; i < deckEntity.partyEntityList.Count; i++)
		{
			PartyEntity entity = deckEntity.partyEntityList[i];
			entity.OnClickPartyIcon = OnClickPartyIcon;

			// パーティー編成画面表示ボタン
			entity.button.onClickListener += ((GameObject obj) => {
				// Ignored while any overlay is open, so only one edit session exists at a time.
				if (deckEntity.isChenge)
				{
					return;
				}
				SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
				deckEntity.isChenge = true;
				// Passing the inverse of isChenge disables the back button and sets
				// DataManager.isPopup for the length of the edit.
				ChangeButtonEnable(!deckEntity.isChenge);
				deckEntity.SetActiveSlideButton(false);
				// The overlay takes the position of changeParty, and changeParty is hidden while
				// the overlay is shown.
				changeCharaEntity = deckEntity.CreateChangeEntity(gameObject, changeParty.transform.localPosition);
				changeParty.SetActive(false);
				
				changeCharaEntity.okButton.onClickListener += ((GameObject obj2) => {
					// キャラなしで決定タップ
					if (changeCharaEntity.partyEntity.GetTCharaIdList()[0] == 0)
					{
						// A party whose first slot id is 0 is refused with an alert. The overlay
						// stays open and isChenge stays true.
						SoundManager.Instance.PlaySE(SoundDefine.SE_ALERT);
						ShowSingleClosePopUp(Define.POPUP_MES_CHARA_LIST_TITLE, Define.POPUP_MES_CHARA_PARTY_ERROR);
						return;
					}
					SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
					deckEntity.isChenge = false;
					ChangeButtonEnable(!deckEntity.isChenge);
					// The deck is stored in DataManager before the server call. The overlay itself
					// closes only when RequestCharaChangePartyApi gets a successful reply.
					NHSingletonMonoBehaviour<DataManager>.Instance.SetDeck(entity.deck_no, entity.GetTCharaIdList());
					TimeUtil.UpdateApiTimeStamp();
					RequestCharaChangePartyApi(entity);
				});

				// InitParty runs after the OK handler is attached. SetIconEvents is handed over as
				// InitListener so that it can attach select handlers to the overlay's icons.
				changeCharaEntity.InitParty(entity);
				changeCharaEntity.InitListener = SetIconEvents;

				// During a party edit the slot is reset and the helper and pet icons are masked.
				// The clear and advice buttons are visible only in this session, and a successful
				// save hides them again.
				entity.ResetParty();
				deckEntity.friendIconEntity.SetMask(true);
				deckEntity.petIconEntity.SetMask(true);
				deckEntity.clearDeckButton.gameObject.SetActive(true);
				deckEntity.adviceButton.gameObject.SetActive(true);
			});
		}

		// おすすめボタン
		deckEntity.adviceButton.onClickListener += ((GameObject obj) => {
			// Replaces the currently shown party with the suggested deck. It then rebuilds the
			// overlay icons from that party, rewires them through SetIconEvents and recomputes the
			// totals.
			SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
			deckEntity.isChenge = true;
			ChangeButtonEnable(!deckEntity.isChenge);
			PartyEntity pEntity = deckEntity.GetNowPartyEntity();
			pEntity.SetAdviceDeck();
			changeCharaEntity.AllIconClear();
			changeCharaEntity.InitParty(pEntity);
			changeCharaEntity.InitListener = SetIconEvents;
			deckEntity.SetTotalParam();
		});

		// クリアーボタン
		deckEntity.clearDeckButton.onClickListener += ((GameObject obj) => {
			// Acts only during an edit session. It empties the overlay's party, then refreshes the
			// icon selection marks and the totals.
			if (!deckEntity.isChenge)
			{
				return;
			}
			SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
			changeCharaEntity.partyEntity.ClearDeck();
			changeCharaEntity.UpdateAllSelection();
			deckEntity.SetTotalParam();
		});

		deckEntity.leftButton.onClickListener += ((GameObject obj) => {
			// The sound plays only when a scroll in that direction is possible, but ScrollParty is
			// called either way. -1 scrolls left and 1 scrolls right.
			if (deckEntity.isScrollEnable(false))
			{
				SoundManager.Instance.PlaySE(SoundDefine.SE_CHARA_SELECT);
			}
			deckEntity.ScrollParty(-1);
		});
		deckEntity.rightButton.onClickListener += ((GameObject obj) => {
			if (deckEntity.isScrollEnable(true))
			{
				SoundManager.Instance.PlaySE(SoundDefine.SE_CHARA_SELECT);
			}
			deckEntity.ScrollParty(1);
		});

		//パーティの状態更新
		deckEntity.SetAllDeck();

		// When the restriction check passes, a fixed helper built from character id 19 goes into
		// DataManager and the helper button is disabled, so it cannot be changed. Otherwise the
		// helper slot starts empty.
		if (RestrictionUtil.IsLilyHelp())
		{
			int helpLilyID = 19;
			TChara helpLilyTChara = new TChara(helpLilyID);
			PChara helpLilyChara = new PChara(helpLilyTChara);
			// The built helper has no owner, so its own name is used as the username shown.
			helpLilyChara.username = helpLilyChara.name;
			NHSingletonMonoBehaviour<DataManager>.Instance.mHelpChara = helpLilyChara;
			deckEntity.friendIconEntity.InitParty(helpLilyChara);
			deckEntity.friendIconEntity.button.enabled = false;
		}
		else
		{
			NHSingletonMonoBehaviour<DataManager>.Instance.mHelpChara = null;
			deckEntity.friendIconEntity.InitParty(null);
		}
		// 助っ人選択ボタン
		deckEntity.friendIconEntity.button.onClickListener += ((GameObject obj) => {
			if (deckEntity.isChenge)
			{
				return;
			}
			SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
			deckEntity.isChenge = true;
			ChangeButtonEnable(!deckEntity.isChenge);
			// Party colliders, slide buttons, the deck and the pet icon are all blocked while the
			// helper list is shown.
			deckEntity.SetPartyCollider(false);
			deckEntity.SetActiveSlideButton(false);
			deckEntity.SetMask(true);
			deckEntity.petIconEntity.SetMask(true);
			changeParty.SetActive(false);
			changeHelpEntity = deckEntity.CreateChangeHelpEntity(gameObject, changeParty.transform.localPosition);
			changeHelpEntity.InitIcon(deckEntity.friendIconEntity);
			changeHelpEntity.mBPEntity.SetParam();

			// The overlay's BP add button opens the same no-BP popup as the screen's BP widget.
			changeHelpEntity.mBPEntity.addButton.onClickListener += ((GameObject obj2) => {
				SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
				ShowNoBPPopUp(true);
			});

			changeHelpEntity.mHelpButton.onClickListener += ((GameObject obj2) => {
				SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
				changeHelpEntity.ShowHelpList();
			});
			changeHelpEntity.mOtherButton.onClickListener += ((GameObject obj2) => {
				SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
				changeHelpEntity.ShowOtherList();
			});

			// Confirming copies the icon's current helper, or null, into DataManager, where battle
			// start reads it later. The helper choice makes no server call.
			changeHelpEntity.mOkButton.onClickListener += ((GameObject obj2) => {
				SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
				deckEntity.isChenge = false;
				ChangeButtonEnable(!deckEntity.isChenge);

				if (deckEntity.friendIconEntity.pChara != null)
				{
					NHSingletonMonoBehaviour<DataManager>.Instance.mHelpChara = deckEntity.friendIconEntity.pChara;
				}
				else
				{
					NHSingletonMonoBehaviour<DataManager>.Instance.mHelpChara = null;
				}
				deckEntity.DestoryChangeHelpEntity();
				deckEntity.SetActiveSlideButton(true);
				deckEntity.SetMask(false);
				deckEntity.petIconEntity.SetMask(false);
				changeParty.SetActive(true);
			});

			// Every helper and other-list icon gets a select handler. Each iteration captures its
			// own item, so a click selects that icon.
			for (int i1 = 0; i1 < changeHelpEntity.allHelpIconEntityList.Count; i1++)
			{
				CharaIconEntity item1 = changeHelpEntity.allHelpIconEntityList[i1];
				item1.button.onClickListener += ((GameObject obj2) => {
					SoundManager.Instance.PlaySE(SoundDefine.SE_CHARA_SELECT);
					changeHelpEntity.SelectIcon(item1);
				});
			}

			for (int i2 = 0; i2 < changeHelpEntity.allOtherIconEntityList.Count; i2++)
			{
				FriendIconButton item2 = changeHelpEntity.allOtherIconEntityList[i2];
				item2.button.onClickListener += ((GameObject obj2) => {
					SoundManager.Instance.PlaySE(SoundDefine.SE_CHARA_SELECT);
					changeHelpEntity.SelectIcon(item2);
				});
			}

		});

		// ペット情報
		TPet tPet = NHSingletonMonoBehaviour<DataManager>.Instance.GetNowTPet();
		// pPet stays null when no pet is set, and the pet icon is then initialised empty.
		PPet pPet = null;
		if (tPet != null)
		{
			pPet = new PPet(tPet);
		}
		deckEntity.petIconEntity.InitParty(pPet);

		// ペット編成ボタン
		deckEntity.petIconEntity.button.onClickListener += ((GameObject obj) => {
			if (deckEntity.isChenge)
			{
				return;
			}
			SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
			deckEntity.isChenge = true;
			ChangeButtonEnable(!deckEntity.isChenge);
			deckEntity.SetPartyCollider(false);
			deckEntity.SetActiveSlideButton(false);
			deckEntity.SetMask(true);
			deckEntity.friendIconEntity.SetMask(true);
			// The pet overlay reuses the character overlay type. The deck and the helper icon are
			// masked instead of the pet icon.
			changeCharaEntity = deckEntity.CreateChangeEntity(gameObject, changeParty.transform.localPosition);
			changeParty.SetActive(false);

			// Unlike the party OK handler, this one has no empty check. Whatever pet the icon
			// holds is sent by RequestCharaChangePetApi.
			changeCharaEntity.okButton.onClickListener += ((GameObject obj2) => {
				SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);

				deckEntity.isChenge = false;
				ChangeButtonEnable(!deckEntity.isChenge);
				TimeUtil.UpdateApiTimeStamp();
				RequestCharaChangePetApi();
			});

			changeCharaEntity.InitPetIcon(deckEntity.petIconEntity);
			changeCharaEntity.InitListener = SetIconEvents;
		});

		// The AP and BP add buttons open the popups in their non-battle mode.
		mModel.apEntity.addButton.onClickListener += ((GameObject obj) => {
			SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
			ShowNoAPPopUp(true);
		});

		mModel.bpEntity.addButton.onClickListener += ((GameObject obj) => {
			SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
			ShowNoBPPopUp(true);
		});

		// The clear and advice buttons start hidden; opening a party edit shows them.
		deckEntity.clearDeckButton.gameObject.SetActive(false);
		deckEntity.adviceButton.gameObject.SetActive(false);
	}

	/// <summary>
	/// Creates a fresh API object for each call and sends the deck number and character ids. The
	/// listener handles the reply, then destroys the object in every branch. OK with error code 0
	/// closes the overlay and restores the slide buttons, masks and changeParty; a non-zero code
	/// shows that server error and leaves the overlay open. TIMEOUT or FAILED shows a retry popup
	/// whose yes button calls this method again with the same party. Any other status shows error
	/// 900001.
	/// </summary>
	private void RequestCharaChangePartyApi(PartyEntity item)
	{
		CharaChangePartyApi apiObj = CreateGameObject("Prefabs/Api/CharaChangePartyApi", gameObject).GetComponent<CharaChangePartyApi>();

		apiObj.endRequestListener += (string status) =>
		{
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
			else
			{
				if (status == "TIMEOUT" || status == "FAILED")
				{
					string message = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;
					CommonPopupEntity entity = CreatePopUp(1, gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, message, "str_retry", string.Empty);

					entity.yesButton.onClickListener += ((GameObject obj) =>
					{
						SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
						entity.Hide();
						RequestCharaChangePartyApi(item);
					});

					entity.Show();
				}
				else
				{
					ShowErrorPopUp(gameObject, 900001);
				}
			}

			Destroy(apiObj.gameObject);
		};

		apiObj.Request(item.deck_no, item.GetTCharaIdList());
	}

	/// <summary>
	/// Handles replies the same way as the party request, but success unmasks the deck and the
	/// helper icon instead of hiding the clear and advice buttons.
	/// </summary>
	private void RequestCharaChangePetApi()
	{
		CharaChangePetApi apiObj = CreateGameObject("Prefabs/Api/CharaChangePetApi", gameObject).GetComponent<CharaChangePetApi>();

		apiObj.endRequestListener += (string status) =>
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
			else
			{
				if (status == "TIMEOUT" || status == "FAILED")
				{
					string message = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;
					CommonPopupEntity entity = CreatePopUp(1, gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, message, "str_retry", string.Empty);

					entity.yesButton.onClickListener += ((GameObject obj) =>
					{
						SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
						entity.Hide();
						RequestCharaChangePetApi();
					});

					entity.Show();
				}
				else
				{
					ShowErrorPopUp(gameObject, 900001);
				}
			}

			Destroy(apiObj.gameObject);
		};

		// Sends 0 when the pet icon holds no pet.
		ulong pet_id = 0;
		if (deckEntity.petIconEntity.pPet != null)
		{
			pet_id = deckEntity.petIconEntity.pPet.id;
		}
		apiObj.Request(pet_id);
	}

	/// <summary>
	/// Called by a party icon with a character id. Finds the first overlay icon whose character has
	/// that id; if an edit is active, it selects that icon and recomputes the totals. With no match
	/// or no active edit it does nothing.
	/// </summary>
	private void OnClickPartyIcon(ulong t_chara_id)
	{
		foreach (CharaIconEntity item1 in changeCharaEntity.allIconEntityList)
		{
			if (item1.pChara.id == t_chara_id)
			{
				if (!deckEntity.isChenge)
				{
					return;
				}
				SoundManager.Instance.PlaySE(SoundDefine.SE_CHARA_SELECT);
				changeCharaEntity.SelectIcon(item1);
				deckEntity.SetTotalParam();
				break;
			}
		}
	}

	/// <summary>
	/// Attaches a select handler to each overlay icon, skipping buttons that already report an
	/// event. Calling it again therefore adds no second handler to those icons. The handlers check
	/// isChenge when clicked, not when attached.
	/// </summary>
	private void SetIconEvents(bool is_fadeout)
	{
		for (int i1 = 0; i1 < changeCharaEntity.allIconEntityList.Count; i1++)
		{
			CharaIconEntity item1 = changeCharaEntity.allIconEntityList[i1];
			if (item1.button.IsButtonEvent())
			{
				continue;
			}
			item1.button.onClickListener += ((GameObject obj3) => {
				if (!deckEntity.isChenge)
				{
					return;
				}
				SoundManager.Instance.PlaySE(SoundDefine.SE_CHARA_SELECT);
				changeCharaEntity.SelectIcon(item1);
				deckEntity.SetTotalParam();
			});
		}
	}

	/// <summary>
	/// The escape input triggers the same path as the back button, including its curtain guard.
	/// </summary>
	private void Update()
	{
		if (CheckInputEscape())
		{
			OnClickBackButton();
		}
	}

	/// <summary>
	/// 前の画面へ戻る
	/// </summary>
	private void OnClickBackButton()
	{
		// 連打ガード
		if (NHSingletonMonoBehaviour<SceneManager>.Instance.IsCurtin())
		{
			return;
		}

		SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);

		// 宝箱のクエストだったら
		MStage stage = NHSingletonMonoBehaviour<DataManager>.Instance.GetMStage(NHSingletonMonoBehaviour<DataManager>.Instance.nowPQuest.m_stage_id);
		// Stages of kind 4 return through PrevScene. Other stages close the edit view on the
		// previous area panel, or reload the quest scene's area view when that panel is missing.
		if (stage.kind == 4)
		{
			NHSingletonMonoBehaviour<SceneManager>.Instance.PrevScene();
			return;
		}

		if (m_QuestArea != null)
		{
			m_QuestArea.EndEdit();
		}
		else
		{
			// Fades over 0.3 s, then loads the area view of the quest scene after 0.5 s.
			NHSingletonMonoBehaviour<SceneManager>.Instance.fadeOutDirection.FadeIn(0.3f, true);
			NHSingletonMonoBehaviour<SceneManager>.Instance.GoToSceneWait(0.5f, Define.SCENE_QUEST, "area", string.Empty);
		}
	}

	/// <summary>
	/// 戦闘開始ボタン押下
	/// </summary>
	private void OnClickBattleStartButton()
	{
		// 連打ガード
		if (NHSingletonMonoBehaviour<SceneManager>.Instance.IsCurtin())
		{
			return;
		}

		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER_2);

		// A full character box stops the battle with its own popup before anything is saved.
		if (CheckCharaMax())
		{
			ShowCharaMaxPopUp();
			return;
		}

		// The shown deck number is saved to player prefs before the AP checks, so it is kept even
		// when the battle does not start.
		PlayerPrefsUtil.SaveInt(Define.PREFS_KEY_DECK_NO, deckEntity.GetNowDeckNo());

		// APが足りているか調べる
		if (NHSingletonMonoBehaviour<DataManager>.Instance.nowPQuest.use_ap <= NHSingletonMonoBehaviour<DataManager>.Instance.GetTUser().GetNowAp())
		{
			// BP is needed only when a helper is set and the restriction check fails. With bp
			// below 1 the BP popup appears instead of the battle.
			if (NHSingletonMonoBehaviour<DataManager>.Instance.mHelpChara != null && !RestrictionUtil.IsLilyHelp() && NHSingletonMonoBehaviour<DataManager>.Instance.GetTUser().bp < 1)
			{
				ShowNoBPPopUp(false);
				return;
			}

			// 戦闘開始
			PlayBattle();
		}
		else if (NHSingletonMonoBehaviour<DataManager>.Instance.nowPQuest.use_ap > NHSingletonMonoBehaviour<DataManager>.Instance.GetTUser().max_ap)
		{
			// Reached when the quest costs more than max AP, for example use_ap 30 against max_ap
			// 25. A single-button popup with a fixed message is shown.
			CommonPopupEntity entity = CreatePopUp(1, gameObject);
			entity.SetTitleLabel(Define.POPUP_MES_QUEST_NO_AP_TITLE);
			entity.SetDetailLabel("このエリアを進めるには\nLvが不足しています。");
			entity.yesButton.onClickListener += ((GameObject obj) =>
			{
				entity.Hide();
			});

			entity.Show();
		}
		else
		{
			// Current AP is below the cost but max AP would cover it, so the no-AP popup is shown.
			ShowNoAPPopUp(false);
		}
	}

	/// <summary>
	/// Coroutine started once the curtain has closed. It waits 0.2 s, shows the battle-start
	/// direction in its loading state, then sends the quest id and the helper details. Success
	/// loads the battle scene. A retry restarts the whole coroutine, including the wait, with a new
	/// API object.
	/// </summary>
	private IEnumerator RequestBattleStart()
	{
		yield return new WaitForSeconds(0.2f);

		bsDirection.gameObject.SetActive(true);

		bsDirection.WaitLoad();

		BattleStartApi apiObj = CreateGameObject("Prefabs/Api/BattleStartApi", gameObject).GetComponent<BattleStartApi>();

		apiObj.endRequestListener += (string status) =>
		{
			if (status == "OK")
			{
				if (apiObj.dto.errorCode == 0)
				{
					NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_QUEST_BATTLE, null, string.Empty);
				}
				else
				{
					ShowErrorPopUp(gameObject, apiObj.dto.errorCode);
				}
			}
			else
			{
				if (status == "TIMEOUT" || status == "FAILED")
				{
					string message = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;
					CommonPopupEntity entity = CreatePopUp(1, gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, message, "str_retry", string.Empty);

					entity.yesButton.onClickListener += ((GameObject obj) =>
					{
						SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
						entity.Hide();
						StartCoroutine(RequestBattleStart());
					});

					entity.Show();
				}
				else
				{
					ShowErrorPopUp(gameObject, 900001);
				}
			}

			Destroy(apiObj.gameObject);
		};

		// The defaults mean no helper. With a helper, help_type is always sent, but friend_use 1
		// and the helper's user id are sent only when the restriction check fails. The fixed
		// helper therefore goes with 0 and 0.
		int friend_use = 0;
		ulong t_help_user_id = 0;
		string help_type = "none";
		if (NHSingletonMonoBehaviour<DataManager>.Instance.mHelpChara != null)
		{
			if (!RestrictionUtil.IsLilyHelp())
			{
				friend_use = 1;
				t_help_user_id = NHSingletonMonoBehaviour<DataManager>.Instance.mHelpChara.t_user_id;
			}
			help_type = NHSingletonMonoBehaviour<DataManager>.Instance.mHelpChara.help_type;
		}

		apiObj.Request(NHSingletonMonoBehaviour<DataManager>.Instance.nowPQuest.m_quest_id, friend_use, t_help_user_id, help_type);
	}
    /// <summary>
    /// Starts StopWatch and closes the curtain. The request waits for the curtain's completion
    /// callback, and assigning that callback replaces any callback set before.
    /// </summary>
    public void PlayBattle()
    {
        StopWatch.Start();
        NHSingletonMonoBehaviour<SceneManager>.Instance.CloseCurtin();
        NHSingletonMonoBehaviour<SceneManager>.Instance.curtinAE.anim.OnAnimationComplete = (() =>
        {
            TimeUtil.UpdateApiTimeStamp();
            StartCoroutine(RequestBattleStart());
        });
    }

	/// <summary>
	/// Redraws the model's AP widget.
	/// </summary>
	public override void EndAPHeal()
	{
		mModel.apEntity.SetParam();
	}

	/// <summary>
	/// Redraws the screen's BP widget, and the helper overlay's BP widget when that overlay exists.
	/// </summary>
	public override void EndBPHeal()
	{
		mModel.bpEntity.SetParam();
		if (changeHelpEntity != null)
		{
			changeHelpEntity.mBPEntity.SetParam();
		}
	}

	/// <summary>
	/// Hides the battle-start direction. When IsCurtin reports true, it opens the curtain and hides
	/// it once the opening animation completes.
	/// </summary>
	public override void EndPopup(bool isCancel)
	{
        bsDirection.gameObject.SetActive(false);

        if (NHSingletonMonoBehaviour<SceneManager>.Instance.IsCurtin())
        {
            NHSingletonMonoBehaviour<SceneManager>.Instance.OpenCurtin();
            NHSingletonMonoBehaviour<SceneManager>.Instance.curtinAE.anim.OnAnimationComplete = (() =>
            {
                NHSingletonMonoBehaviour<SceneManager>.Instance.HydeCurtin();
            });
        }
    }

	/// <summary>
	/// A false flg disables the back button and sets DataManager.isPopup. Party colliders follow
	/// deckEntity.isChenge rather than flg, so callers set isChenge first.
	/// </summary>
	public void ChangeButtonEnable(bool flg)
	{
		backButton.isEnabled = flg;
		NHSingletonMonoBehaviour<DataManager>.Instance.isPopup = !flg;
		deckEntity.SetPartyCollider(deckEntity.isChenge);
	}
}
