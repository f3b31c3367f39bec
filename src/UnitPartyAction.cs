/*
 * Runs the party screen: a row of party slots that scrolls left and right, and a character list
 * used to fill the slot being edited. deckEntity.isChenge is the shared lock. Tapping a party slot
 * sets it, clears that party and swaps the menu buttons for OK and Clear. While it is set, the
 * scroll, advice and navigation handlers return at once, and only list and party icon taps, Clear
 * and OK are acted on. The advice and OK buttons both write the deck to DataManager first, then
 * send it through CharaChangePartyApi, and only an OK status from the server clears the lock.
 */
using UnityEngine;

public class UnitPartyAction : RootAction
{
	UnitPartyModel mModel;
	public DeckEntity deckEntity;
	public UISprite partyNumSprite;
	public ChangeCharaEntity changeCharaEntity;
	public GameObject charaListMask;
	public GameObject menuButtons;
	public UIButton backButton;
	public UIButton partyEditButton;
	public UIButton saleButton;
	public UIButton listButton;
	public UIButton petButton;


	void Start()
	{
		Invoke("PlayMypageBGM", 0.1f);

		GetZENNEMEX.GetGAna.SendAnalysisAppView("PARTY");

		mModel = GetComponent<UnitPartyModel>();
		mModel.Init();

		// Each slot's delegate captures its own partyEntity local declared inside the loop;
		// capturing idx instead would leave every delegate reading the loop's final value.
		for (int idx = 0; idx < deckEntity.partyEntityList.Count; idx++) {
			PartyEntity partyEntity = deckEntity.partyEntityList[idx];

			partyEntity.button.onClickListener += delegate(GameObject obj) {
				// Only one slot can be edited at a time: taps on any slot are ignored while an
				// edit or an advice request holds the lock.
				if (deckEntity.isChenge) {
					return;
				}
				SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);

				deckEntity.isChenge = true;

				// InitParty binds the character list to this slot, and InitListener is pointed
				// back at SetIconEvents, which adds click handlers to list icons that lack one.
				changeCharaEntity.InitParty(partyEntity);
				changeCharaEntity.InitListener = SetIconEvents;
				//クリアして変更開始.
				partyEntity.ResetParty();
				menuButtons.SetActive(false);
				changeCharaEntity.okButton.gameObject.SetActive(true);
				deckEntity.clearDeckButton.gameObject.SetActive(true);
				deckEntity.adviceButton.gameObject.SetActive(false);
				// isChenge is already true here, so this disables the back and scroll buttons,
				// sets DataManager.isPopup, passes true to SetPartyCollider and hides
				// charaListMask. ChangeButtonEnable reads isChenge itself, so setting the flag
				// after this call would hand SetPartyCollider a stale value.
				ChangeButtonEnable(!deckEntity.isChenge);
			};
			// Taps on a character icon inside a party slot come back through OnClickPartyIcon with
			// that character's id.
			partyEntity.OnClickPartyIcon = OnClickPartyIcon;
		}
		AddPositionZ(deckEntity.gameObject, 10);

		//デッキ左右ボタンタップ
		deckEntity.leftButton.onClickListener += delegate(GameObject obj) {
			if (deckEntity.isChenge) {
				return;
			}
			// The sound plays only when isScrollEnable reports room to scroll (false for left,
			// true for right), but ScrollParty runs either way and the deck number label is
			// refreshed from GetNowDeckNo.
			if (deckEntity.isScrollEnable(false)) {
				SoundManager.Instance.PlaySE(SoundDefine.SE_CHARA_SELECT);
			}
			deckEntity.ScrollParty(-1);
			SetPartyNum(deckEntity.GetNowDeckNo());
		};
		deckEntity.rightButton.onClickListener += delegate(GameObject obj) {
			if (deckEntity.isChenge) {
				return;
			}
			if (deckEntity.isScrollEnable(true)) {
				SoundManager.Instance.PlaySE(SoundDefine.SE_CHARA_SELECT);
			}
			deckEntity.ScrollParty(1);
			SetPartyNum(deckEntity.GetNowDeckNo());
		};

		//まかせるボタン
		deckEntity.adviceButton.onClickListener += delegate(GameObject obj) {
			if (deckEntity.isChenge) {
				return;
			}
			SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);

			// This stays true until the server answers with a success or an error code. On a
			// timeout or failure it stays set for the retry path.
			deckEntity.isChenge = true;

			//まかせるボタン
			PartyEntity entity = deckEntity.GetNowPartyEntity();
			// SetAdviceDeck fills the shown party and SetTotalParam recomputes the totals. The
			// resulting id list is written to DataManager before the server has confirmed it.
			entity.SetAdviceDeck();
			deckEntity.SetTotalParam();
			NHSingletonMonoBehaviour<DataManager>.Instance.SetDeck(deckEntity.GetNowDeckNo(), entity.GetTCharaIdList());
			TimeUtil.UpdateApiTimeStamp();
			RequestCharaChangePartyAdviceApi(entity);
		};
		deckEntity.clearDeckButton.onClickListener += delegate(GameObject obj) {
			// Unlike the other guards, Clear acts only during an edit. It empties the party being
			// edited, refreshes every list icon's selection and recalculates the totals.
			if (!deckEntity.isChenge) {
				return;
			}
			//クリアボタン
			SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
			changeCharaEntity.partyEntity.ClearDeck();
			changeCharaEntity.UpdateAllSelection();
			deckEntity.SetTotalParam();
		};
		//デッキセット
		deckEntity.SetAllDeck();

		changeCharaEntity.InitNoSelected();	
		changeCharaEntity.InitListener = SetIconEvents;
		changeCharaEntity.okButton.onClickListener += delegate(GameObject obj) {
			// When the first id of the edited party is 0, the save is refused with an alert popup;
			// the edit stays open and nothing is sent.
			if (changeCharaEntity.partyEntity.GetTCharaIdList()[0] == 0) {
				SoundManager.Instance.PlaySE(SoundDefine.SE_ALERT);

				ShowSingleClosePopUp(Define.POPUP_MES_CHARA_LIST_TITLE, Define.POPUP_MES_CHARA_PARTY_ERROR);
			} else {
				SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
				// The deck goes into DataManager before the request; the lock and the buttons are
				// restored only in the reply handler.
				NHSingletonMonoBehaviour<DataManager>.Instance.SetDeck(deckEntity.GetNowDeckNo(), changeCharaEntity.partyEntity.GetTCharaIdList());
				TimeUtil.UpdateApiTimeStamp();
				RequestCharaChangePartyApi();
			}
		};
		// This is the layout outside editing: OK and Clear hidden, advice and the menu shown, list
		// masked. A successful save in RequestCharaChangePartyApi restores the same layout.
		changeCharaEntity.okButton.gameObject.SetActive(false);
		deckEntity.clearDeckButton.gameObject.SetActive(false);
		deckEntity.adviceButton.gameObject.SetActive(true);
		menuButtons.SetActive(true);
		charaListMask.SetActive(true);


		backButton.onClickListener += delegate(GameObject obj) {
			OnClickBackButton(obj);
		};
		partyEditButton.onClickListener += delegate(GameObject obj) {
		};
		saleButton.onClickListener += delegate(GameObject obj) {
			OnClickSaleButton(obj);
		};
		listButton.onClickListener += delegate(GameObject obj) {
			OnClickListButton(obj);
		};
		petButton.onClickListener += delegate(GameObject obj) {
			OnClickPetButton(obj);
		};
	}

	/// <summary>
	/// Sends the advised party for the current deck number and destroys the api object after every
	/// reply. The timeout popup's retry calls this again with the same partyEntity, creating a new
	/// api object. Any status other than OK, TIMEOUT or FAILED shows the error popup with a fixed
	/// code.
	/// </summary>
	private void RequestCharaChangePartyAdviceApi(PartyEntity partyEntity)
	{
		CharaChangePartyApi apiObj = CreateGameObject("Prefabs/Api/CharaChangePartyApi", gameObject).GetComponent<CharaChangePartyApi>();
		apiObj.endRequestListener += (string status) => {
			if (status == "OK") {
				// The server answered, with success or an error code, so the screen is unlocked.
				deckEntity.isChenge = false;
				ChangeButtonEnable(!deckEntity.isChenge);
				// Unlike the OK-button save, a nonzero errorCode here still unlocks the screen
				// first and then shows the error popup.
				if (apiObj.dto.errorCode != 0) {
					ShowErrorPopUp(gameObject, apiObj.dto.errorCode);
				}
			} else if (status == "TIMEOUT" || status == "FAILED") {
				string err_mes = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;
				CommonPopupEntity entity = CreatePopUp(1, gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, err_mes, "str_retry");
				entity.yesButton.onClickListener += delegate(GameObject obj) {
					SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
					entity.Hide();
					RequestCharaChangePartyAdviceApi(partyEntity);
				};
				entity.Show();
			} else {
				ShowErrorPopUp(gameObject, 900001);
			}
			Destroy(apiObj.gameObject);
		};
		apiObj.Request(deckEntity.GetNowDeckNo(), partyEntity.GetTCharaIdList());
	}

	/// <summary>
	/// Saves the party being edited. Only OK with errorCode 0 ends the edit: the lock is cleared,
	/// the selection is reset and the Start layout comes back. A nonzero errorCode shows the error
	/// popup and leaves the edit open for another try. A retry after a timeout re-reads the current
	/// id list.
	/// </summary>
	private void RequestCharaChangePartyApi()
	{
		CharaChangePartyApi apiObj = CreateGameObject("Prefabs/Api/CharaChangePartyApi", gameObject).GetComponent<CharaChangePartyApi>();
		apiObj.endRequestListener += (string status) => {
			if (status == "OK") {
				if (apiObj.dto.errorCode == 0) {
					deckEntity.isChenge = false;
					ChangeButtonEnable(!deckEntity.isChenge);
					changeCharaEntity.InitNoSelected();	
					changeCharaEntity.okButton.gameObject.SetActive(false);
					menuButtons.SetActive(true);
					deckEntity.clearDeckButton.gameObject.SetActive(false);
					deckEntity.adviceButton.gameObject.SetActive(true);
				} else {
					ShowErrorPopUp(gameObject, apiObj.dto.errorCode);
				}
			} else if (status == "TIMEOUT" || status == "FAILED") {
				string err_mes = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;
				CommonPopupEntity entity = CreatePopUp(1, gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, err_mes, "str_retry");
				entity.yesButton.onClickListener += delegate(GameObject obj) {
					SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
					entity.Hide();
					RequestCharaChangePartyApi();
				};
				entity.Show();
			} else {
				ShowErrorPopUp(gameObject, 900001);
			}
			Destroy(apiObj.gameObject);
		};
		apiObj.Request(deckEntity.GetNowDeckNo(), changeCharaEntity.partyEntity.GetTCharaIdList());
	}

	/// <summary>
	/// Finds the first list icon whose character id matches the tapped party icon, passes it to
	/// SelectIcon and recomputes the totals. An id with no matching icon, or any tap outside
	/// editing, does nothing.
	/// </summary>
	private void OnClickPartyIcon(ulong t_chara_id)
	{
		for (int i = 0; i < changeCharaEntity.allIconEntityList.Count; i++) {
			CharaIconEntity icon_entity = changeCharaEntity.allIconEntityList[i];
			if (icon_entity.pChara.id == t_chara_id) {

				if (!deckEntity.isChenge) {
					return;
				}

				SoundManager.Instance.PlaySE(SoundDefine.SE_CHARA_SELECT);
				changeCharaEntity.SelectIcon(icon_entity);
				deckEntity.SetTotalParam();
				return;
			}
		}
	}

	/// <summary>
	/// Assigned to ChangeCharaEntity.InitListener. Icons whose button already reports IsButtonEvent
	/// are skipped, so only the rest get a handler, each capturing its own entity local. Taps are
	/// ignored outside editing.
	/// </summary>
	private void SetIconEvents(bool is_fadeout) 
	{
		for (int idx = 0; idx < changeCharaEntity.allIconEntityList.Count; idx++) {
			CharaIconEntity entity = changeCharaEntity.allIconEntityList[idx];
			if (entity.button.IsButtonEvent()) {
				continue;
			}
			entity.button.onClickListener += delegate(GameObject obj) {
				if (!deckEntity.isChenge) {
					return;
				}
				SoundManager.Instance.PlaySE(SoundDefine.SE_CHARA_SELECT);
				changeCharaEntity.SelectIcon(entity);
				deckEntity.SetTotalParam();
			};
		}
	}

	void Update()
	{
		if (CheckInputEscape())
		{
			OnClickBackButton(backButton.gameObject);
		}
	}

	private void SetPartyNum(int deck_no)
	{
		// The sprite name comes from the localization key "str_party" plus the deck number; for
		// example, deck 3 reads the key str_party3.
		partyNumSprite.spriteName = Localization.Get("str_party" + deck_no);
	}

	void OnClickBackButton(GameObject obj)
	{
		// Escape in Update also routes here, so it is blocked during editing just like the button.
		if (deckEntity.isChenge) {
			return;
		}
		SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
		NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_UNIT, "list");
	}

	void OnClickPartyEditButton(GameObject obj)
	{
		if (deckEntity.isChenge) {
			return;
		}
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_UNIT, "party");
	}

	void OnClickSaleButton(GameObject obj)
	{
		if (deckEntity.isChenge) {
			return;
		}
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_UNIT, "sell");
	}

	void OnClickListButton(GameObject obj)
	{
		if (deckEntity.isChenge) {
			return;
		}
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_UNIT, "list");
	}

	void OnClickPetButton(GameObject obj)
	{
		if (deckEntity.isChenge) {
			return;
		}
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_UNIT, "pet");
	}

	/// <summary>
	/// With flg true, back, left and right are enabled, DataManager.isPopup is false and
	/// charaListMask is shown; flg false does the reverse. SetPartyCollider gets
	/// deckEntity.isChenge rather than flg, so the lock must be set or cleared before this call.
	/// </summary>
	public void ChangeButtonEnable(bool flg)
	{
		backButton.isEnabled = flg;
		NHSingletonMonoBehaviour<DataManager>.Instance.isPopup = !flg;

		deckEntity.leftButton.isEnabled = flg;
		deckEntity.rightButton.isEnabled = flg;
		deckEntity.SetPartyCollider(deckEntity.isChenge);
		charaListMask.SetActive(flg);
    }
}
