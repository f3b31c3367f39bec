/*
 * Runs the online battle deck-edit screen. Start hooks every button to lambdas that switch
 * deckEntity.isChenge into edit mode and build a ChangeCharaEntity selection panel. On OK, the
 * edited party or pet is sent through an API prefab, and on success the panel is torn down and the
 * slide buttons, masks and list view come back. A timeout or failure offers a retry popup that
 * calls the same request again. The match-start button is guarded by isLoad and checks the
 * character count and BP. It then closes the curtain and only after that requests matching.
 */
using UnityEngine;
using System.Xml.Serialization;

public class OnlineEditAction : RootAction {

	/// <summary>
	/// Taken in Start from the same GameObject and initialised before any listener is added; its
	/// bpEntity backs the BP add button and EndBPHeal.
	/// </summary>
	OnlineEditModel mModel;

	/** 戻るボタン */
	public UIButton backButton;

	/** マッチングスタートボタン */
	public UIButton MatchStartButton;

	/** デッキパーティエンティティ */
	public DeckEntity deckEntity;

	/** パーティ変更オブジェクト*/
	public GameObject changeParty;

	/** 変更用オブジェエンティティ */
	ChangeCharaEntity changeCharaEntity;

	/** 読み込みフラグ */
	bool isLoad;

	void Start () {

		BGMUtil.PlayBGMForContent(SoundDefine.BGM_ONLINE_TOP);	//Bgm

		mModel = gameObject.GetComponent<OnlineEditModel>();
		mModel.Init();
		
		backButton.onClickListener += (obj)=>{OnClickBackButton(obj);};
		MatchStartButton.onClickListener += (obj)=>{ClickRankMatchButton(obj);};
		
		changeCharaEntity = null;
		
		// partyEntity is declared inside the loop, so each button lambda and OK lambda captures
		// its own party rather than the last one.
		for(int i=0;i<deckEntity.partyEntityList.Count;i++){
			var partyEntity = deckEntity.partyEntityList[i];
			partyEntity.OnClickPartyIcon = OnClickPartyIcon;
			
			//パーティボタンイベント
			partyEntity.button.onClickListener += (obj)=>{
				// While a panel is already open, further party taps are ignored, so only one
				// ChangeCharaEntity exists at a time.
				if(deckEntity.isChenge){
					return;
				}
				
				SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
				//パーティ変更モードにする
				deckEntity.isChenge = true;
				
				// Always passes false here, which disables the back button and raises
				// DataManager.isPopup while editing.
				ChangeButtonEnable(!deckEntity.isChenge);
				
				//スライドボタンの非表示
				deckEntity.SetActiveSlideButton(false);
				
				//CharaChange作成
				changeCharaEntity = deckEntity.CreateChangeEntity(gameObject,changeParty.transform.localPosition);
				//リストビューをいったん非表示
				changeParty.SetActive(false);
				
				//Okボタンイベント
				changeCharaEntity.okButton.onClickListener += (obj2)=>{
					// The party cannot be saved while the first id in its list is 0: an alert
					// plays and edit mode stays on.
					if(changeCharaEntity.partyEntity.GetTCharaIdList()[0]==0){
						 SoundManager.Instance.PlaySE(SoundDefine.SE_ALERT);
						 ShowSingleClosePopUp(Define.POPUP_MES_CHARA_LIST_TITLE, Define.POPUP_MES_CHARA_PARTY_ERROR);
						 return;
					}
					SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);

					//パーティ変更モードを解除
					deckEntity.isChenge = false;
					
					ChangeButtonEnable(!deckEntity.isChenge);
					
					//unityモデル上のパーティ情報を時限上のキャラ情報に変更
					NHSingletonMonoBehaviour<DataManager>.Instance.SetDeck(partyEntity.deck_no, partyEntity.GetTCharaIdList());
					TimeUtil.UpdateApiTimeStamp();

					
					//パーティ変更API
					RequestCharaChangePartyApi(partyEntity);
				};
				
				//CharaChangeセットアップ

				changeCharaEntity.InitParty(partyEntity);	
				changeCharaEntity.InitListener = SetIconEvents;
				
				//パーティEntityのキャラを削除
				partyEntity.ResetParty();
				
				// Party edit masks the friend and pet icons and shows the clear and advice
				// buttons. Both are hidden again by a successful party request and at the end of
				// Start.
				deckEntity.friendIconEntity.SetMask(true);
				deckEntity.petIconEntity.SetMask(true);
				deckEntity.clearDeckButton.gameObject.SetActive(true);
				deckEntity.adviceButton.gameObject.SetActive(true);
										
			};
		}
		
		//自動編成ボタン
		deckEntity.adviceButton.onClickListener += (obj)=>{
			// Reuses the open changeCharaEntity; this button is only visible while a party edit
			// panel exists.
			SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);	
			//パーティ変更モードにする
			deckEntity.isChenge = true;
				
			ChangeButtonEnable(!deckEntity.isChenge);
				
			// Fills the current party with the suggested deck, then clears and rebuilds the panel
			// icons from it so the selections match.
			PartyEntity nowParty = deckEntity.GetNowPartyEntity();
			nowParty.SetAdviceDeck();			
			changeCharaEntity.AllIconClear();
			changeCharaEntity.InitParty(nowParty);	
			changeCharaEntity.InitListener = SetIconEvents;
			
			deckEntity.SetTotalParam();
		};
		
		//クリアボタン
		deckEntity.clearDeckButton.onClickListener += (obj)=>{
			// Clearing only acts in edit mode; the panel selections and totals are refreshed after
			// the party is emptied.
			if(deckEntity.isChenge==false){
				return;
			}
			SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);	
			changeCharaEntity.partyEntity.ClearDeck();
			changeCharaEntity.UpdateAllSelection();
			deckEntity.SetTotalParam();
		};
		
		//左ボタン
		deckEntity.leftButton.onClickListener += (obj)=>{
			// The sound plays only when a scroll that way is possible, but ScrollParty is called
			// either way.
			if(deckEntity.isScrollEnable(false)){
				SoundManager.Instance.PlaySE(SoundDefine.SE_CHARA_SELECT);	
			}
			deckEntity.ScrollParty(-1);
		};

		//右ボタン
		deckEntity.rightButton.onClickListener += (obj)=>{
			if(deckEntity.isScrollEnable(true)){
				SoundManager.Instance.PlaySE(SoundDefine.SE_CHARA_SELECT);
			}
			deckEntity.ScrollParty(1);
		};
		
		//パーティをセット
		deckEntity.SetAllDeck();
		
		//フレンドPT
		deckEntity.friendIconEntity.InitOnline();

		//ペットPT
		TPet tPet = NHSingletonMonoBehaviour<DataManager>.Instance.GetNowTPet ();
		PPet pPet = null;
		// Without a current pet, a null pPet is passed on, and RequestCharaChangePetApi later
		// sends id 0 for it.
		if (tPet != null) {
			pPet = new PPet(tPet);
		}
		deckEntity.petIconEntity.InitParty (pPet);
		deckEntity.petIconEntity.button.onClickListener += (obj)=>{
			if(deckEntity.isChenge){
				return;
			}
			SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
			//パーティ変更モードにする
			deckEntity.isChenge = true;
			
			ChangeButtonEnable(!deckEntity.isChenge);
			
			//Colliderを非適応に
			deckEntity.SetPartyCollider(false);
			
			//スライドボタンを非表示
			deckEntity.SetActiveSlideButton(false);
			// Unlike party edit, pet edit masks the party and friend icons and turns party
			// colliders off.
			deckEntity.SetMask(true);
			deckEntity.friendIconEntity.SetMask(true);
			//CharaChange作成
			changeCharaEntity = deckEntity.CreateChangeEntity(gameObject,changeParty.transform.localPosition);
			//リストビューをいったん非表示
			changeParty.SetActive(false);

			//Okボタンイベント
			changeCharaEntity.okButton.onClickListener += (obj2)=>{
				// Pet OK has no empty check: whatever is selected, including nothing, is sent.
				SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);

				//パーティ変更モードを解除
				deckEntity.isChenge = false;

				ChangeButtonEnable(!deckEntity.isChenge);
				
				//通信時間を更新
				TimeUtil.UpdateApiTimeStamp();
				
				RequestCharaChangePetApi();
			};
			

			changeCharaEntity.InitPetIcon(deckEntity.petIconEntity);				
			changeCharaEntity.InitListener = SetIconEvents;
			
		};
		
		//BP追加ボタン
		mModel.bpEntity.addButton.onClickListener += (obj)=>{
			SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);

			ShowNoBPPopUp(true);
		};
		
		// The clear and advice buttons start hidden and appear only in party edit mode.
		deckEntity.clearDeckButton.gameObject.SetActive(false);
		deckEntity.adviceButton.gameObject.SetActive(false);
		
		// RequestBattleStart sets isMatching before leaving; when it is still set on entry, it is
		// cleared, the curtain opens and then hides once its animation ends.
		if (NHSingletonMonoBehaviour<DataManager> .Instance.isMatching) {
			NHSingletonMonoBehaviour<DataManager> .Instance.isMatching = false;
			NHSingletonMonoBehaviour<SceneManager> .Instance.OpenCurtin ();
			NHSingletonMonoBehaviour<SceneManager> .Instance.curtinAE.anim.OnAnimationComplete = delegate {
				NHSingletonMonoBehaviour<SceneManager>.Instance.HydeCurtin();
			};
		}
		
		
	}

	/// <summary>
	/// キャラ→デッキAPIをリクエストする
	/// </summary>
	void RequestCharaChangePartyApi(PartyEntity item)
	{
		// Each request instantiates an API prefab under this object; every status branch below
		// ends by destroying it.
		CharaChangePartyApi apiObj = CreateGameObject("Prefabs/Api/CharaChangePartyApi", gameObject).GetComponent<CharaChangePartyApi>();
		apiObj.endRequestListener += delegate(string status) {
			if (status == "OK") {
				//エラーコードチェック
				if (apiObj.dto.errorCode == 0) {


					// Success closes the panel and restores the slide buttons, list view, masks
					// and the hidden clear and advice buttons.
					deckEntity.DestoryChangeCharaEntity();
					deckEntity.SetActiveSlideButton(true);
					changeParty.SetActive(true);

					deckEntity.friendIconEntity.SetMask(false);
					deckEntity.petIconEntity.SetMask(false);
					deckEntity.clearDeckButton.gameObject.SetActive(false);
					deckEntity.adviceButton.gameObject.SetActive(false);
				} else {
					ShowErrorPopUp(gameObject, apiObj.dto.errorCode);
				}
			}
			else if (status == "TIMEOUT" || 
			         status == "FAILED") {
				string message = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;
				// Yes hides the popup and calls this method again with the same party, creating a
				// new API prefab; the old one is destroyed right after the popup is shown.
				CommonPopupEntity popup = CreatePopUp(1, gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, message, "str_retry");
				popup.yesButton.onClickListener += (obj)=>{
					SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);

					popup.Hide();
					RequestCharaChangePartyApi(item);
				};
				popup.Show();
			}
			else {
				// Any other status is reported with the fixed code 900001.
				ShowErrorPopUp(gameObject, 900001);
			}
			Destroy(apiObj.gameObject);
		};
		
		apiObj.Request(item.deck_no, item.GetTCharaIdList());
	}

	/// <summary>
	/// キャラ→ペットAPIをリクエストする
	/// </summary>
	void RequestCharaChangePetApi()
	{
		// Mirrors RequestCharaChangePartyApi, but on success it unmasks the party and friend icons
		// instead.
		CharaChangePetApi apiObj = CreateGameObject("Prefabs/Api/CharaChangePetApi", gameObject).GetComponent<CharaChangePetApi>();
		apiObj.endRequestListener += delegate(string status) {
			if (status == "OK") {
				//エラーコードチェック
				if (apiObj.dto.errorCode == 0) {

					
					deckEntity.DestoryChangeCharaEntity();
					deckEntity.SetActiveSlideButton(true);
					deckEntity.SetMask(false);
					deckEntity.friendIconEntity.SetMask(false);
					changeParty.SetActive(true);
				} else {
					ShowErrorPopUp(gameObject, apiObj.dto.errorCode);
				}
			}
			else if (status == "TIMEOUT" || 
			         status == "FAILED") {
				string message = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;
				CommonPopupEntity popup = CreatePopUp(1, gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, message, "str_retry");
				popup.yesButton.onClickListener += (obj)=>{
					SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
					popup.Hide();
					RequestCharaChangePetApi();
				};
				popup.Show();
			}
			else {
				ShowErrorPopUp(gameObject, 900001);
			}
			Destroy(apiObj.gameObject);
		};
		ulong id = 0;
		if (deckEntity.petIconEntity.pPet != null) {
			id = deckEntity.petIconEntity.pPet.id;
		}

		apiObj.Request(id);
	}

	/// <summary>
	/// パーティーアイコンのクリックイベント
	/// </summary>
	void OnClickPartyIcon(ulong t_chara_id)
	{
		// Finds the panel icon whose pChara.id equals the tapped id and selects it, then stops; no
		// match or edit mode off does nothing.
		foreach(CharaIconEntity charaIconEntity in changeCharaEntity.allIconEntityList)
		{
			if(charaIconEntity.pChara.id == t_chara_id)
			{
				if(deckEntity.isChenge==false){
					return;
				}
				SoundManager.Instance.PlaySE(SoundDefine.SE_CHARA_SELECT);
				changeCharaEntity.SelectIcon(charaIconEntity);
				
				deckEntity.SetTotalParam();
				
				break;
			}
		}
	}
	/// <summary>
	/// アイコンのクリックイベント
	/// </summary>
	void SetIconEvents(bool is_fadeout)
	{
		// Buttons that already have an event are skipped, so repeated InitListener calls do not
		// stack duplicate listeners.
		for(int i=0;i<changeCharaEntity.allIconEntityList.Count;i++)
		{
			CharaIconEntity icon = changeCharaEntity.allIconEntityList[i];
			if(icon.button.IsButtonEvent())
			{
				continue;
			}
			icon.button.onClickListener += (obj2)=>{	
				if(deckEntity.isChenge==false){
					return;
				}
				SoundManager.Instance.PlaySE(SoundDefine.SE_CHARA_SELECT);
				changeCharaEntity.SelectIcon(icon);
				
				deckEntity.SetTotalParam();
			};
		}
	}
	
	void Update () {
		// The escape/back key behaves exactly like the back button.
		if(CheckInputEscape()){
			OnClickBackButton(backButton.gameObject);
		}
	}
	
	//戻るボタン
	void OnClickBackButton(GameObject obj){
		// Leaving is blocked while a match start is in progress.
		if(isLoad){
			return;
		}
		
		SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
		
		NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_ONLINE, "top");
	}
	
	//対戦するボタン
	void ClickRankMatchButton(GameObject obj){

		if(isLoad){
			return;
		}
		// Set before the checks and reset on each early exit; on the BP path it stays set until
		// the matching request's listener clears it, or the scene changes on success.
		isLoad = true;
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER_2);
		
		if(CheckCharaMax())
		{
			ShowCharaMaxPopUp();
			isLoad=false;
			return;
		}

		// The deck number is saved before the BP check, so it is stored even when BP is short.
		PlayerPrefsUtil.SaveInt(Define.PREFS_KEY_DECK_NO, deckEntity.GetNowDeckNo());
		// Starting a match needs at least 1 BP.
		if(NHSingletonMonoBehaviour<DataManager>.Instance.GetTUser().bp>=1){
			PlayBattle();
		}else{
			isLoad = false;
			ShowNoBPPopUp(false);
		}
	}
	
	//対戦リクエスト
	void RequestBattleStart(){
		RankMatchingStartApi apiObj = CreateGameObject("Prefabs/Api/RankMatchingStartApi",gameObject).GetComponent<RankMatchingStartApi>();
		apiObj.endRequestListener += delegate(string status) {
			if(status == "OK"){
				//エラーコードチェック
				if(apiObj.dto.errorCode == 0){
					
					NHSingletonMonoBehaviour<DataManager>.Instance.isMatching = true;
					NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_ONLINE_BATTLE, null);
					return;
				}else{
					ShowErrorPopUp(gameObject, apiObj.dto.errorCode);
				}
			}else if(status == "TIMEOUT" || 
			         status == "FAILED"){
				string message = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;
				CommonPopupEntity popup = CreatePopUp(1, gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, message, "str_retry");
				popup.yesButton.onClickListener += (obj)=>{
					SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
					popup.Hide();
					RequestBattleStart();
				};
				popup.Show();
			}else{
				ShowErrorPopUp(gameObject, 900001);
			}
			isLoad=false;
			// On success the branch above returns early, so isLoad and the prefab are left as they
			// are while the battle scene loads.
			Destroy(apiObj.gameObject);
		};
		
		apiObj.Request(deckEntity.GetNowDeckNo(), 0);
	}
	
	public void PlayBattle(){
		// The matching request waits until the curtain-close animation completes.
		NHSingletonMonoBehaviour<SceneManager>.Instance.CloseCurtin ();
		NHSingletonMonoBehaviour<SceneManager>.Instance.curtinAE.anim.OnAnimationComplete = delegate {
			RequestBattleStart();
		};
	}

	/// <summary>
	/// ボタンフラグ切り替え
	/// </summary>
	public void ChangeButtonEnable(bool flg){
		// Every caller passes !isChenge, so the back button is off and isPopup is on during edit.
		// Party colliders follow isChenge itself rather than flg.
		backButton.isEnabled = flg;
		NHSingletonMonoBehaviour<DataManager>.Instance.isPopup = !flg;
		deckEntity.SetPartyCollider(deckEntity.isChenge);
	}
	
	public override void EndBPHeal()
	{
		// Clears isLoad so match start can be tried again, and refreshes the BP display.
		isLoad=false;
		mModel.bpEntity.SetParam();
	}
}
