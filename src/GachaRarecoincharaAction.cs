/*
 * Runs the rare-coin character trade screen. Start wires the tab buttons that lead to the other
 * gacha screens and fills the money display. It also makes sure gacha data is cached in
 * DataManager before the trade buttons get listeners and pending comics open. A trade click checks
 * the character cap and compares the user's rare coins with the shop price, then asks for
 * confirmation. Confirming starts a delayed trade request; on success it writes the returned user,
 * character, pet and item data back to DataManager and shows a reward popup. Both API calls offer
 * a retry popup on timeout or failure.
 */
using GetZENNEMEX;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GachaRarecoincharaAction : RootAction
{
	private GachaModel mModel;

	public UIButton backButton;

	public UIButton diaGachaButton;

	public UIButton ticketGachaButton;

	public UIButton rarecoinButton;

	public UIButton charaTradeButton;

	public UIButton itemTradeButton;

	/// <summary>
	/// Only the first five entries get listeners; SetButtonListener throws
	/// ArgumentOutOfRangeException if the list holds fewer than five.
	/// </summary>
	public List<UIButton> tradeButtonList = new List<UIButton>();

	public UI2DSprite banner2dSprite;

	public UserMoneyEntity userMoneyEntity;

	private void Start()
	{
		GetGAna.SendAnalysisAppView("RARECOIN");
		base.Invoke("PlayMypageBGM", 0.1f);
		this.mModel = base.GetComponent<GachaModel>();
		this.backButton.onClickListener += delegate(GameObject obj)
		{
			this.OnClickBackButton(obj);
		};
		this.diaGachaButton.onClickListener += delegate(GameObject obj)
		{
			this.OnClickDiaGachaButton(obj);
		};
		this.ticketGachaButton.onClickListener += delegate(GameObject obj)
		{
			this.OnClickTicketGachaButton(obj);
		};
		// The button for this screen is disabled instead of getting a listener.
		this.rarecoinButton.isEnabled = false;
		this.charaTradeButton.onClickListener += delegate(GameObject obj)
		{
			this.OnClickCharaTradeButton(obj);
		};
		this.itemTradeButton.onClickListener += delegate(GameObject obj)
		{
			this.OnClickItemTradeButton(obj);
		};
		this.UpdateUserMoneyEntity();
		// Trade listeners and comics need gacha data, so when it is not cached they run from the
		// data request's success callback instead; either way they are set up once.
		if (DataManager.Instance.gachaDataDto == null)
		{
			this.RequestGachaDataApi();
		}
		else
		{
			this.SetButtonListener();
			this.OpenComic();
		}
		string key = "pickup";
		Sprite sprite = ResourcesLoader.Load2DSprite(key, "pickup", this.banner2dSprite.width, this.banner2dSprite.height);
		this.banner2dSprite.sprite2D = sprite;
		this.banner2dSprite.MakePixelPerfect();
	}

	private void Update()
	{
		// The escape input behaves like the back button and returns to the my-page top.
		if (this.CheckInputEscape())
		{
			this.OnClickBackButton(this.backButton.gameObject);
		}
	}

	private void OnClickBackButton(GameObject obj)
	{
		SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
		SceneManager.Instance.GoToScene(Define.SCENE_MYPAGE, "top", string.Empty, false);
	}

	private void OnClickDiaGachaButton(GameObject obj)
	{
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		SceneManager.Instance.GoToScene(Define.SCENE_GACHA, "top", string.Empty, false);
	}

	private void OnClickTicketGachaButton(GameObject obj)
	{
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		SceneManager.Instance.GoToScene(Define.SCENE_GACHA, "ticket", string.Empty, false);
	}

	private void OnClickCharaTradeButton(GameObject obj)
	{
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
	}

	private void OnClickItemTradeButton(GameObject obj)
	{
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		SceneManager.Instance.GoToScene(Define.SCENE_GACHA, "rarecoinitem", string.Empty, false);
	}

	private void UpdateUserMoneyEntity()
	{
		this.userMoneyEntity.SetUserData(DataManager.Instance.GetTUser(), DataManager.Instance.GetPItem(19));
	}

	/// <summary>
	/// Every button routes to ClickTradeButton with its own GameObject, whose name is read as the
	/// character id.
	/// </summary>
	private void SetButtonListener()
	{
		this.tradeButtonList[0].onClickListener += delegate(GameObject obj)
		{
			this.ClickTradeButton(obj);
		};
		this.tradeButtonList[1].onClickListener += delegate(GameObject obj)
		{
			this.ClickTradeButton(obj);
		};
		this.tradeButtonList[2].onClickListener += delegate(GameObject obj)
		{
			this.ClickTradeButton(obj);
		};
		this.tradeButtonList[3].onClickListener += delegate(GameObject obj)
		{
			this.ClickTradeButton(obj);
		};
		this.tradeButtonList[4].onClickListener += delegate(GameObject obj)
		{
			this.ClickTradeButton(obj);
		};
	}

	private void ClickTradeButton(GameObject obj)
	{
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		// At the character cap the cap popup replaces the trade flow, and no coin check runs.
		if (this.CheckCharaMax())
		{
			this.ShowCharaMaxPopUp();
			return;
		}
		// The button's GameObject name must be a numeric character id, so a name of "1005" looks
		// up character 1005; int.Parse throws FormatException on any other name.
		MChara mChara = DataManager.Instance.GetMChara(int.Parse(obj.name));
		// The shop entry is looked up with 1 as the first key plus the character id, and its
		// req_coin is the price.
		MRareCoinShop mRareCoinShop = DataManager.Instance.GetMRareCoinShop(1, mChara.id);
		int rare_coin = DataManager.Instance.GetTUser().rare_coin;
		// Equal counts pass: with 50 coins and req_coin 50 the confirm popup opens, while with 49
		// the not-enough popup offers a jump to the diamond gacha top.
		if (rare_coin >= mRareCoinShop.req_coin)
		{
			CommonPopupEntity popupEntity = this.CreatePopUp(CommonPopupEntity.Mode.YESNO, base.gameObject);
			popupEntity.SetTitleLabel(Define.POPUP_MES_RARECOINSHOP_TITLE);
			string text = Define.POPUP_MES_RARECOINSHOP_DETAIL;
			text = text.Replace("#item_name#", mChara.fullName);
			// With req_coin 50 this builds the coin name, then "50", then the coin unit.
			text = text.Replace("#req_num#", Define.RARECOIN_NAME + mRareCoinShop.req_coin.ToString() + Define.STR_UNIT_COIN);
			popupEntity.SetDetailLabel(text);
			popupEntity.yesButton.onClickListener += delegate(GameObject obj2)
			{
				SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
				TimeUtil.UpdateApiTimeStamp();
				// The coroutine's first step is a 0.18 s wait, so the popup hides at once and the
				// request goes out after that delay.
				base.StartCoroutine(this.RequestTradeApi(mChara, mRareCoinShop));
				popupEntity.Hide();
			};
			popupEntity.noButton.onClickListener += delegate(GameObject obj2)
			{
				SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
				popupEntity.Hide();
			};
			popupEntity.Show();
		}
		else
		{
			CommonPopupEntity popupEntity = this.CreatePopUp(CommonPopupEntity.Mode.YESNO, base.gameObject, Define.POPUP_MES_RARECOINSHOP_TITLE, Define.POPUP_MES_RARECOINSHOP_ERROR, "str_dia_gacha", null);
			popupEntity.yesButton.onClickListener += delegate(GameObject obj2)
			{
				SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
				SceneManager.Instance.GoToScene(Define.SCENE_GACHA, "top", string.Empty, false);
				popupEntity.Hide();
			};
			popupEntity.noButton.onClickListener += delegate(GameObject obj3)
			{
				SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
				popupEntity.Hide();
			};
			popupEntity.Show();
		}
	}

	/// <summary>
	/// Spawns the gacha data API prefab under this object and handles its single status callback.
	/// </summary>
	private void RequestGachaDataApi()
	{
		GameObject gameObject = this.CreateGameObject("Prefabs/Api/GachaDataApi", base.gameObject);
		GachaDataApi apiObj = gameObject.GetComponent<GachaDataApi>();
		apiObj.endRequestListener += delegate(string status)
		{
			// Only OK with errorCode 0 caches the DTO for other screens and wires the trade
			// buttons and comics; OK with a nonzero code shows that server code.
			if (status == "OK" && apiObj.dto.errorCode == 0)
			{
				DataManager.Instance.gachaDataDto = apiObj.dto;
				this.SetButtonListener();
				this.OpenComic();
			}
			else if (status == "OK" && apiObj.dto.errorCode != 0)
			{
				this.ShowErrorPopUp(base.gameObject, apiObj.dto.errorCode);
			}
			else if (status == "TIMEOUT" || status == "FAILED")
			{
				string text = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;
				CommonPopupEntity entity = this.CreatePopUp(CommonPopupEntity.Mode.YES, base.gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, text, "str_retry", string.Empty);
				entity.yesButton.onClickListener += delegate(GameObject obj)
				{
					SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
					entity.Hide();
					// The retry builds a fresh API object, because the current one is destroyed
					// when this callback ends.
					this.RequestGachaDataApi();
				};
				entity.Show();
			}
			else
			{
				// Any status other than OK, TIMEOUT or FAILED falls back to error code 900001.
				this.ShowErrorPopUp(base.gameObject, 900001);
			}
			// This runs after every branch, so each request object serves one callback only.
			UnityEngine.Object.Destroy(gameObject);
		};
		apiObj.Request();
	}

	/// <summary>
	/// Status handling matches RequestGachaDataApi, but the request is keyed by the shop entry id;
	/// a retry restarts this coroutine with the same character and shop entry, including the wait.
	/// </summary>
	private IEnumerator RequestTradeApi(MChara mChara, MRareCoinShop mRareCoinShop)
	{
		yield return new WaitForSeconds(0.18f);
		GameObject tradeApiObject = CreateGameObject("Prefabs/Api/GachaRarecoinTradeApi", base.gameObject);
		GachaRarecoinTradeApi tradeApi = tradeApiObject.GetComponent<GachaRarecoinTradeApi>();
		tradeApi.endRequestListener += delegate(string status)
		{
			if (status == "OK" && tradeApi.dto.errorCode == 0)
			{
				// The response replaces the cached user, characters, pets and items, and the money
				// display is then rebuilt from the new user.
				DataManager.Instance.SetTUser(tradeApi.dto.tUser);
				DataManager.Instance.SetTCharaList(tradeApi.dto.tCharaList);
				DataManager.Instance.SetTPetList(tradeApi.dto.tPetList);
				DataManager.Instance.SetTItemList(tradeApi.dto.tItemList);
				userMoneyEntity.SetUserData(DataManager.Instance.GetTUser(), DataManager.Instance.GetPItem(19));
				GameObject popup = CreateGameObject("Prefabs/Entity/PopUp/Result/GetRewardPopup", base.gameObject);
				GetRewardPopUpEntity getRewardPopUpEntity = popup.GetComponent<GetRewardPopUpEntity>();
				getRewardPopUpEntity.okButton.onClickListener += delegate(GameObject obj)
				{
					SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
					UnityEngine.Object.Destroy(popup);
					// isPopup stays true from just before the popup's Init until OK destroys it.
					DataManager.Instance.isPopup = false;
					// After the popup closes, the trade rewards go to ComicUtil, and the first
					// pending comic number, if any, opens in a reward popup.
					ComicUtil.CheckGetReward(tradeApi.dto.trade_reward_list);
					List<int> list = ComicUtil.GetComicPopupNumList();
					if (list.Count > 0)
					{
						GetRewardPopUpEntity popCmpReward = CreateRewardPopup();
						popCmpReward.InitComic(list[0]);
					}
				};
				DataManager.Instance.isPopup = true;
				// Only the first entry of trade_reward_list is shown in this popup.
				getRewardPopUpEntity.Init(tradeApi.dto.trade_reward_list[0]);
				SoundManager.Instance.PlaySE(SoundDefine.SE_UNIT_GET);
			}
			else if (status == "OK" && tradeApi.dto.errorCode != 0)
			{
				ShowErrorPopUp(base.gameObject, tradeApi.dto.errorCode);
			}
			else if (status == "TIMEOUT" || status == "FAILED")
			{
				string text = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;
				CommonPopupEntity commonPopupEntity = CreatePopUp(CommonPopupEntity.Mode.YES, base.gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, text, "str_retry", string.Empty);
				commonPopupEntity.yesButton.onClickListener += delegate(GameObject obj)
				{
					SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
					commonPopupEntity.Hide();
					base.StartCoroutine(this.RequestTradeApi(mChara, mRareCoinShop));
				};
				commonPopupEntity.Show();
			}
			else
			{
				ShowErrorPopUp(base.gameObject, 900001);
			}
			UnityEngine.Object.Destroy(tradeApiObject);
		};
		tradeApi.Request(mRareCoinShop.id);
	}

	private void OpenComic()
	{
		// Comic 13 opens only while its status is 0; setting it to 1 first stops later calls from
		// reopening it. The pending-comic check below still runs, so one call can create two
		// popups.
		if (ComicUtil.GetComicStatus(13) == 0)
		{
			ComicUtil.SetComicStatus(13, 1);
			GetRewardPopUpEntity getRewardPopUpEntity = CreateRewardPopup();
			getRewardPopUpEntity.InitComic(13);
		}
		List<int> list = ComicUtil.GetComicPopupNumList();
		if (list.Count > 0)
		{
			GetRewardPopUpEntity getRewardPopUpEntity2 = CreateRewardPopup();
			getRewardPopUpEntity2.InitComic(list[0]);
		}
	}
}
