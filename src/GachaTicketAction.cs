/*
 * Runs the ticket gacha screen. Start wires the buttons, refreshes the money display, and fills
 * the pickup panel from the single-ticket gacha. If DataManager already holds gacha data it uses
 * that; otherwise it fetches the data first and fills the panel in the API callback. The one and
 * ten buttons both check the character cap and build a GachaExceInfo for their gacha. They then
 * show either a confirm popup or a shortfall popup that leads to the quest area. Confirming starts
 * RequestGachaPlayApi, which stores the play result in DataManager and moves to the gacha effect
 * scene. Each API object is destroyed once its listener has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GetZENNEMEX;

public class GachaTicketAction : RootAction 
{
	/// <summary>
	/// Taken from the same GameObject in Start; it supplies the one-draw and ten-draw ticket gacha
	/// records used by the buttons, the pickup panel and the list popup.
	/// </summary>
	GachaModel mModel;

	public UIButton backButton;
	public UIButton diaGachaButton;
	public UIButton ticketGachaButton;
	public UIButton rarecoinButton;
	
	public UIButton oneButton;
	public UIButton tenButton;
	public UIButton getCharaListButton;
	
	public GameObject gachaListPopupPrefab;
	
	public UI2DSprite banner2dSprite;
	
	public UserMoneyEntity userMoneyEntity;
	public GachaPickupEntity gachaPickupEntity;

	void Start()
	{
		// アナリティクス画面計測(ガチャ チケット)
		GetGAna.SendAnalysisAppView("LOTTERY_TICKET");

		mModel = GetComponent<GachaModel>();

		backButton.onClickListener += (obj) => OnClickBackButton(obj);
		diaGachaButton.onClickListener += (obj) => OnClickDiaGachaButton(obj);
		// The ticket tab is disabled and gets no listener, while the dia and rare coin tabs switch
		// views of the gacha scene.
		ticketGachaButton.isEnabled = false;
		
		rarecoinButton.onClickListener += (obj) => OnClickRareCoinButton(obj);

		oneButton.onClickListener += (obj) => OnClickOneButton(obj);
		tenButton.onClickListener += (obj) => OnClickTenButton(obj);
		getCharaListButton.onClickListener += (obj) => OnClickCharaListButton(obj);

		//ユーザー情報を更新
		UpdateUserMoneyEntity();
		
		// A null gachaDataDto means the data has not been fetched yet; the pickup panel is then
		// filled inside the RequestGachaDataApi callback instead.
		if (DataManager.Instance.gachaDataDto == null)
		{
			RequestGachaDataApi();	//APIリクエスト
		}
		else
		{
			gachaPickupEntity.SetGachaData(mModel.GetMGachaTicketOne());
		}
		
		string banner2dSpriteStr = "pickup";
		// The sprite is requested at the widget's current width and height, and MakePixelPerfect
		// then resizes the widget to the loaded sprite.
		Sprite banner2dSpriteSprite = ResourcesLoader.Load2DSprite(banner2dSpriteStr, "pickup", banner2dSprite.width, banner2dSprite.height);
		banner2dSprite.sprite2D = banner2dSpriteSprite;
		banner2dSprite.MakePixelPerfect();

		// Invoke finds PlayMypageBGM by name after 0.1 s, so renaming that method breaks this call
		// without a compile error.
		Invoke("PlayMypageBGM", 0.1f);
	}

	void Update()
	{
		// Treats the escape input exactly like the back button, with the same sound and scene
		// change.
		if (CheckInputEscape())
		{
			OnClickBackButton(backButton.gameObject);
		}
	}

	void OnClickBackButton(GameObject obj)
	{
		//キャンセル
		SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
		
		SceneManager.Instance.GoToScene(Define.SCENE_MYPAGE, "top", string.Empty, false);
	}

	void OnClickDiaGachaButton(GameObject obj)
	{
		//決定音
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);

		SceneManager.Instance.GoToScene(Define.SCENE_GACHA, "top", string.Empty, false);
	}

	
	void OnClickTicketGachaButton(GameObject obj)
	{
		//決定音
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
	}
	
	void OnClickRareCoinButton(GameObject obj)
	{
		//決定音
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		
		SceneManager.Instance.GoToScene(Define.SCENE_GACHA, "rarecoinchara", string.Empty, false);

	}

	void OnClickCharaListButton(GameObject obj)
	{
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);

		GameObject gachaListPopupObj = CreateGameObject(this.gachaListPopupPrefab, this.gameObject);
		GachaListPopupEntity mGachaListPopupEntity = gachaListPopupObj.GetComponent<GachaListPopupEntity>();
		// The list popup is keyed by the single-draw ticket gacha's id.
		mGachaListPopupEntity.Init(DataManager.Instance.GetMGachaDataList(mModel.GetMGachaTicketOne().id));
	}

	
	
	void OnClickOneButton(GameObject obj)
	{
		// Set before any popup below is created, including the character-cap popup; nothing in
		// this class resets it.
		DataManager.Instance.isPopup = true;

		//決定音
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);

		//キャラ数が限界にきていないかチェック
		if (CheckCharaMax())
		{
			// When the character count is at its limit, no gacha record is read and no request is
			// made.
			ShowCharaMaxPopUp();
			return;
		}
		
		MGacha mGacha = mModel.GetMGachaTicketOne();
		// GachaExceInfo supplies isEnough, haveNum and canCount for the chosen gacha, and these
		// decide which popup appears.
		GachaModel.GachaExceInfo exce = new GachaModel.GachaExceInfo(mGacha);
		if (exce.isEnough)
		{
			//1回引くときの確認
			string tempMessage = Define.POPUP_MES_GACHA_TIKET;
			// Each placeholder in the template is replaced by a number; for example, with
			// spend_num 1 and haveNum 5, #req# becomes "1" and #item_num# becomes "5".
			tempMessage = tempMessage.Replace("#round#",  exce.mGacha.round.ToString());
			tempMessage = tempMessage.Replace("#req#", exce.mGacha.spend_num.ToString());
			tempMessage = tempMessage.Replace("#item_num#", exce.haveNum.ToString());
			tempMessage = tempMessage.Replace("#try_num#", exce.canCount.ToString());
			
			CommonPopupEntity popupEntity = CreatePopUp(2, gameObject, Define.POPUP_MES_GACHA_TITLE, tempMessage, null, null);
			popupEntity.yesButton.onClickListener += (obj2) =>
			{
				//決定音
				SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
				TimeUtil.UpdateApiTimeStamp();
				
				// The closure captures exce, so the play request uses the same gacha record the
				// message was built from.
				StartCoroutine(RequestGachaPlayApi(exce.mGacha));
				popupEntity.Hide();
			};
			popupEntity.noButton.onClickListener += (obj3) =>
			{
				//キャンセル音
				SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
				
				popupEntity.Hide();
			};
			popupEntity.Show();
		}
		else
		{
			//エラーポップアップ
			CommonPopupEntity popupEntity = CreatePopUp(2, gameObject, Define.POPUP_MES_GACHA_TITLE, Define.POPUP_MES_GACHA_TIKET_ERROR, "str_quest", null);
			popupEntity.yesButton.onClickListener += (obj2) =>
			{
				//クエストへ
				SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
				SceneManager.Instance.fadeOutDirection.FadeIn(0.3f, true);

				// フェード完了したら次に移動するようイベントを登録
				SceneManager.Instance.isSceneLoad = true;
				SoundManager.Instance.StopBGM(true, Define.BGMFade);
				// The 0.5 s wait is longer than the 0.3 s fade, so the screen is covered before
				// the quest scene loads.
				SceneManager.Instance.GoToSceneWait(0.5f, Define.SCENE_QUEST, "area", string.Empty);

				popupEntity.Hide();
			};
			popupEntity.noButton.onClickListener += (obj3) =>
			{
				//キャンセル音
				SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
				
				popupEntity.Hide();
			};
			popupEntity.Show();
		}


	}

	
	void OnClickTenButton(GameObject obj)
	{
		DataManager.Instance.isPopup = true;

		//決定音
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		
		//キャラ数が限界にきていないかチェック
		if (CheckCharaMax())
		{
			ShowCharaMaxPopUp();
			return;
		}
		
		// Follows the same flow as the one-draw button, but with the ten-draw ticket gacha record
		// and the same message template.
		MGacha mGacha = mModel.GetMGachaTicketTen();
		GachaModel.GachaExceInfo exce = new GachaModel.GachaExceInfo(mGacha);
		if (exce.isEnough)
		{
			//10回引くときの確認
			string tempMessage = Define.POPUP_MES_GACHA_TIKET;
			tempMessage = tempMessage.Replace("#round#",  exce.mGacha.round.ToString());
			tempMessage = tempMessage.Replace("#req#", exce.mGacha.spend_num.ToString());
			tempMessage = tempMessage.Replace("#item_num#", exce.haveNum.ToString());
			tempMessage = tempMessage.Replace("#try_num#", exce.canCount.ToString());
			
			CommonPopupEntity popupEntity = CreatePopUp(2, gameObject, Define.POPUP_MES_GACHA_TITLE, tempMessage, null, null);
			popupEntity.yesButton.onClickListener += (obj2) =>
			{
				//決定音
				SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
				TimeUtil.UpdateApiTimeStamp();
				
				StartCoroutine(RequestGachaPlayApi(exce.mGacha));
				popupEntity.Hide();
			};
			popupEntity.noButton.onClickListener += (obj3) =>
			{
				//キャンセル音
				SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
				
				popupEntity.Hide();
			};
			popupEntity.Show();
		}
		else
		{
			//エラーポップアップ
			CommonPopupEntity popupEntity = CreatePopUp(2, gameObject, Define.POPUP_MES_GACHA_TITLE, Define.POPUP_MES_GACHA_TIKET_ERROR, "str_quest", null);
			popupEntity.yesButton.onClickListener += (obj2) =>
			{
				//クエストへ
				SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
				SceneManager.Instance.fadeOutDirection.FadeIn(0.3f, true);
				// フェード完了したら次に移動するようイベントを登録
				SceneManager.Instance.isSceneLoad = true;
				SoundManager.Instance.StopBGM(true, Define.BGMFade);
				SceneManager.Instance.GoToSceneWait(0.5f, Define.SCENE_QUEST, "area", string.Empty);
				popupEntity.Hide();
			};
			popupEntity.noButton.onClickListener += (obj3) =>
			{
				//キャンセル音
				SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
				
				popupEntity.Hide();
			};
			popupEntity.Show();
		}
	}

	void UpdateUserMoneyEntity()
	{
		// Passes the user record and the item entry fetched with id 19 to the money display.
		userMoneyEntity.SetUserData(DataManager.Instance.GetTUser(), DataManager.Instance.GetPItem(19));
	}
	
	
	void RequestGachaDataApi()
	{
		// The API object is created as a child of this screen, and the listener is attached before
		// Request so the response is always handled.
		GachaDataApi apiObj = CreateGameObject("Prefabs/Api/GachaDataApi", gameObject).GetComponent<GachaDataApi>();
		apiObj.endRequestListener += (status) => { 
			// "OK" with errorCode 0 is success; a nonzero errorCode shows that code; "TIMEOUT" or
			// "FAILED" offers a retry; any other status shows error 900001.
			if (status == "OK"){
				if(apiObj.dto.errorCode == 0){
					// Caching the dto in DataManager lets later visits skip this request.
					DataManager.Instance.gachaDataDto = apiObj.dto;
					gachaPickupEntity.SetGachaData(mModel.GetMGachaTicketOne());
				}else{
					ShowErrorPopUp(gameObject, apiObj.dto.errorCode);
				}
			}else if (status == "TIMEOUT" || status == "FAILED"){
				//通信失敗
				string str = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;
				CommonPopupEntity entity = CreatePopUp(1, this.gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, str, "str_retry", string.Empty);
				entity.yesButton.onClickListener += (obj) => 
				{
					SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
					entity.Hide();
					// A retry creates a fresh API object, because this one is destroyed at the end
					// of the listener.
					RequestGachaDataApi();
				};
				entity.Show();
			}else{
				ShowErrorPopUp(gameObject, 900001);
			}
			// Runs after every branch, so each request object is removed once its result is
			// handled.
			Destroy(apiObj.gameObject);
		};
		apiObj.Request();
	}
	
	IEnumerator RequestGachaPlayApi(MGacha mGacha)
	{
		// ガチャ引くボタン押下から少し待つ
		yield return new WaitForSeconds(0.18f);

		GachaPlayApi apiObj = CreateGameObject("Prefabs/Api/GachaPlayApi", gameObject).GetComponent<GachaPlayApi>();
		apiObj.endRequestListener += (status) => { 
			if (status == "OK"){
				if(apiObj.dto.errorCode == 0){
					DataManager.Instance.SetTUser(apiObj.dto.tUser);
					DataManager.Instance.SetTCharaList(apiObj.dto.tCharaList);
					DataManager.Instance.SetTItemList(apiObj.dto.tItemList);
					DataManager.Instance.gacha_result_list.Clear();
					// Clear empties the previous list object, and the field is then pointed at the
					// reward list returned by the server.
					DataManager.Instance.gacha_result_list = apiObj.dto.gacha_reward_list;
					
					int gLen = DataManager.Instance.gacha_result_list.Count;
					// One analytics event is sent per reward, so a draw that returns ten rewards
					// sends ten events, each naming the character looked up by item_id.
					for (int i = 0; i < gLen; i++)
					{
						MChara mChara = DataManager.Instance.GetMChara(DataManager.Instance.gacha_result_list[i].item_id);
						// アナリティクスイベント計測(キャラガチャ チケットｘ回 キャラ名)
						GetGAna.SendAnalysisAppEvent("CHARA", "TICKET", mChara.name, 0);
					}
					
					SoundManager.Instance.StopBGM(true, Define.BGMFade);
					SceneManager.Instance.isSceneLoad = true;
					SceneManager.Instance.fadeOutDirection.FadeIn(0.3f, true);

					// BGM fades, the screen fades in over 0.3 s, and after 0.5 s the gacha scene
					// opens in its "effect" view.
					SceneManager.Instance.GoToSceneWait(0.5f, Define.SCENE_GACHA, "effect", string.Empty);
				}else{
					ShowErrorPopUp(gameObject, apiObj.dto.errorCode);
				}
			}else if (status == "TIMEOUT" || status == "FAILED"){
				//通信失敗
				string str = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;
				CommonPopupEntity entity = CreatePopUp(1, this.gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, str, "str_retry", string.Empty);
				entity.yesButton.onClickListener += (obj) => 
				{
					SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
					entity.Hide();
					// A retry restarts the whole coroutine with the same gacha, so the 0.18 s
					// delay runs again before the new request.
					StartCoroutine(RequestGachaPlayApi(mGacha));
				};
				entity.Show();
			}else{
				ShowErrorPopUp(gameObject, 900001);
			}
			Destroy(apiObj.gameObject);
		};
		// Only the gacha id is sent; the cost check was already done on the client through
		// GachaExceInfo.
		apiObj.Request(mGacha.id);
	}
}
