/*
 * Runs the dia gacha screen with the same button, popup and API flow as the ticket screen, but
 * uses the dia gacha records. It also shows comic popups: comic 7 once, plus the first pending
 * comic from ComicUtil. These can appear from three places: Start when data is cached, ShowComic
 * when the 0.5 s fade-out ends, and the data API callback when isFadeEnd is already true.
 * isFadeEnd is the shared flag that lets the callback cover the case where the fade ended before
 * the data arrived. A shortfall popup leads to the shop instead of the quest area.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GetZENNEMEX;

public class GachaTopAction : RootAction 
{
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
	
	/// <summary>
	/// Set only by ShowComic; the data API callback reads it to know whether the fade ended while
	/// the data was still missing.
	/// </summary>
	public bool isFadeEnd = false;

	void Start()
	{
		// アナリティクス画面計測(ガチャ ダイヤ)
		GetGAna.SendAnalysisAppView("LOTTERY_DIA");

		mModel = GetComponent<GachaModel>();

		backButton.onClickListener += (obj) => OnClickBackButton(obj);
		// The dia tab is disabled here, and the ticket tab opens the gacha scene in its "ticket"
		// view.
		diaGachaButton.isEnabled = false;
		ticketGachaButton.onClickListener += (obj) => OnClickTicketGachaButton(obj);
		rarecoinButton.onClickListener += (obj) => OnClickRareCoinButton(obj);
		
		oneButton.onClickListener += (obj) => OnClickOneButton(obj);
		tenButton.onClickListener += (obj) => OnClickTenButton(obj);
		getCharaListButton.onClickListener += (obj) => OnClickCharaListButton(obj);

		//ユーザー情報を更新
		UpdateUserMoneyEntity();
		
		// When no data is cached, the pickup panel and comics are handled later in the
		// RequestGachaDataApi callback.
		if (DataManager.Instance.gachaDataDto == null)
		{
			RequestGachaDataApi();	
			//APIリクエスト
		}
		else
		{
			gachaPickupEntity.SetGachaData(mModel.GetMGachaDiaOne());

			//ガチャ紹介コミックチェック
			if (ComicUtil.GetComicStatus(7) == 0)
			{
				// The status is set to 1 before the popup is created, so the gacha intro comic is
				// offered only while its status is still 0.
				ComicUtil.SetComicStatus(7, 1);
				GetRewardPopUpEntity entryComicPopUp = CreateRewardPopup();
				entryComicPopUp.InitComic(7);
			}

			//キャラシーン閲覧時に解放するコミック
			List<int> comicNumList = ComicUtil.GetComicPopupNumList();
			if (comicNumList.Count > 0)
			{
				GetRewardPopUpEntity entryComicPopUp = CreateRewardPopup();
				// Only the first pending comic number is shown here.
				entryComicPopUp.InitComic(comicNumList[0]);
			}
		}
		
		string banner2dSpriteStr = "pickup";
		Sprite banner2dSpriteSprite = ResourcesLoader.Load2DSprite(banner2dSpriteStr, "pickup", banner2dSprite.width, banner2dSprite.height);
		banner2dSprite.sprite2D = banner2dSpriteSprite;
		banner2dSprite.MakePixelPerfect();

		Invoke("PlayMypageBGM", 0.1f);

		SceneManager.Instance.fadeOutDirection.FadeOut(0.5f);
		// Assigning the listener replaces any earlier one, so ShowComic runs when this 0.5 s
		// fade-out completes.
		SceneManager.Instance.fadeOutDirection.OnCompleteListener = ShowComic;

	}

	/*
	 *　フェードアウト後にコミック再生したいのでタイミング調整
	 */
	void ShowComic(){
		// If the data has not arrived yet, the comics are skipped here and shown by the data API
		// callback, which sees isFadeEnd set to true.
		if (DataManager.Instance.gachaDataDto != null)
		{
			//ガチャ紹介コミックチェック
			if (ComicUtil.GetComicStatus(7) == 0)
			{
				ComicUtil.SetComicStatus(7, 1);
				GetRewardPopUpEntity entryComicPopUp = CreateRewardPopup();
				entryComicPopUp.InitComic(7);
			}

			//キャラシーン閲覧時に解放するコミック
			List<int> comicNumList = ComicUtil.GetComicPopupNumList();
			if (comicNumList.Count > 0)
			{
				GetRewardPopUpEntity entryComicPopUp = CreateRewardPopup();
				entryComicPopUp.InitComic(comicNumList[0]);
			}
		}
		isFadeEnd = true;
	}

	void Update()
	{
		// The escape input behaves exactly like the back button.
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
	}

	
	void OnClickTicketGachaButton(GameObject obj)
	{
		//決定音
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		
		// Switches to the ticket view of the gacha scene.
		SceneManager.Instance.GoToScene(Define.SCENE_GACHA, "ticket", string.Empty, false);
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
		// The list popup is keyed by the single-draw dia gacha's id.
		mGachaListPopupEntity.Init(DataManager.Instance.GetMGachaDataList(mModel.GetMGachaDiaOne().id));
	}

	
	
	void OnClickOneButton(GameObject obj)
	{
		// Set before any popup below is created; nothing in this class resets it.
		DataManager.Instance.isPopup = true;

		//決定音
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);

		//キャラ数が限界にきていないかチェック
		if (CheckCharaMax())
		{
			ShowCharaMaxPopUp();
			return;
		}
		
		MGacha mGacha = mModel.GetMGachaDiaOne();
		// isEnough, haveNum and canCount from GachaExceInfo choose between the confirm popup and
		// the shop popup.
		GachaModel.GachaExceInfo exce = new GachaModel.GachaExceInfo(mGacha);
		if (exce.isEnough)
		{
			//1回引くときの確認
			string tempMessage = Define.POPUP_MES_GACHA_DIA;
			// The dia template adds a #rarecoin# placeholder filled from get_rare_coin, in place
			// of the ticket screen's #round#.
			tempMessage = tempMessage.Replace("#rarecoin#",  exce.mGacha.get_rare_coin.ToString());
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
			CommonPopupEntity popupEntity = CreatePopUp(2, gameObject, Define.POPUP_MES_GACHA_TITLE, Define.POPUP_MES_QUEST_NO_DIA_DETAIL, "str_shop", null);
			popupEntity.yesButton.onClickListener += (obj2) =>
			{
				//ショップへ
				SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
				
				SceneManager.Instance.GoToScene(Define.SCENE_SHOP, "top", string.Empty, false);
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
		
		// Follows the same flow as the one-draw button, but uses the ten-draw dia record and its
		// own POPUP_MES_GACHA_DIA_10 template.
		MGacha mGacha = mModel.GetMGachaDiaTen();
		GachaModel.GachaExceInfo exce = new GachaModel.GachaExceInfo(mGacha);
		if (exce.isEnough)
		{
			//10回引くときの確認
			string tempMessage = Define.POPUP_MES_GACHA_DIA_10;
			tempMessage = tempMessage.Replace("#rarecoin#",  exce.mGacha.get_rare_coin.ToString());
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
			CommonPopupEntity popupEntity = CreatePopUp(2, gameObject, Define.POPUP_MES_GACHA_TITLE, Define.POPUP_MES_QUEST_NO_DIA_DETAIL, "str_shop", null);
			popupEntity.yesButton.onClickListener += (obj2) =>
			{
				//ショップへ
				SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
				SceneManager.Instance.GoToScene(Define.SCENE_SHOP, "top", string.Empty, false);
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
		GachaDataApi apiObj = CreateGameObject("Prefabs/Api/GachaDataApi", gameObject).GetComponent<GachaDataApi>();
		apiObj.endRequestListener += (status) => { 
			if (status == "OK"){
				if(apiObj.dto.errorCode == 0){
					DataManager.Instance.gachaDataDto = apiObj.dto;
					// Caching the dto lets later visits and ShowComic use it directly.
					gachaPickupEntity.SetGachaData(mModel.GetMGachaDiaOne());
				}else{
					ShowErrorPopUp(gameObject, apiObj.dto.errorCode);
				}
				// If the fade already ended, ShowComic ran with no data and showed nothing, so the
				// comic checks are repeated here.
				if(isFadeEnd){
					//ガチャ紹介コミックチェック
					if (ComicUtil.GetComicStatus(7) == 0)
					{
						ComicUtil.SetComicStatus(7, 1);
						GetRewardPopUpEntity entryComicPopUp = CreateRewardPopup();
						entryComicPopUp.InitComic(7);
					}
					
					//キャラシーン閲覧時に解放するコミック
					List<int> comicNumList = ComicUtil.GetComicPopupNumList();
					if (comicNumList.Count > 0)
					{
						GetRewardPopUpEntity entryComicPopUp = CreateRewardPopup();
						entryComicPopUp.InitComic(comicNumList[0]);
					}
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
					// Clear empties the previous list object before the field is pointed at the
					// new reward list.
					DataManager.Instance.gacha_result_list = apiObj.dto.gacha_reward_list;

					int gLen = DataManager.Instance.gacha_result_list.Count;
					// One analytics event is sent per returned reward, each naming the character
					// looked up by item_id.
					for (int i = 0; i < gLen; i++)
					{
						MChara mChara = DataManager.Instance.GetMChara(DataManager.Instance.gacha_result_list[i].item_id);
						// アナリティクスイベント計測(キャラガチャ ダイヤｘ回 キャラ名)
						GetGAna.SendAnalysisAppEvent("CHARA", "DIA", mChara.name, 0);
					}

					SoundManager.Instance.StopBGM(true, Define.BGMFade);
					SceneManager.Instance.fadeOutDirection.FadeIn(0.3f, true);
					// The 0.5 s wait outlasts the 0.3 s fade-in, so the screen is covered before
					// the effect view loads.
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
					// A retry restarts the coroutine with the same gacha, including the 0.18 s
					// delay.
					StartCoroutine(RequestGachaPlayApi(mGacha));
				};
				entity.Show();
			}else{
				ShowErrorPopUp(gameObject, 900001);
			}
			Destroy(apiObj.gameObject);
		};
		apiObj.Request(mGacha.id);
	}
}
