/*
 * Runs the rare-coin item trade screen, with the same tab navigation, money display and gacha-data
 * loading as the character trade screen. Once gacha data is cached, SetEntityData hands the shop
 * list to ItemTradeListEntity and wires each generated entry to ClickTradeButton; the sun, moon
 * and star buttons switch the visible list. A click asks the entry's IsTrade whether the user can
 * afford it, then confirms. Trade then starts a delayed trade request keyed by the entry's shop
 * id. Success writes the returned user, character, pet and item data to DataManager and shows a
 * text popup naming the item, followed by any pending comic.
 */
using GetZENNEMEX;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GachaRarecoinitemAction : RootAction
{
	private GachaModel mModel;

	public UIButton backButton;

	public UIButton diaGachaButton;

	public UIButton ticketGachaButton;

	public UIButton rarecoinButton;

	public UIButton charaTradeButton;

	public UIButton itemTradeButton;

	public ItemTradeListEntity itemTradeListEntity;

	public UI2DSprite banner2dSprite;

	public UserMoneyEntity userMoneyEntity;

	private void Start()
	{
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
		// Entry listeners need gacha data, so when it is not cached SetEntityData runs from the
		// request's success callback instead.
		if (DataManager.Instance.gachaDataDto == null)
		{
			this.RequestGachaDataApi();
		}
		else
		{
			this.SetEntityData();
		}
		// The sun list is the first tab shown each time the screen starts.
		this.itemTradeListEntity.ShowSunList();
		this.itemTradeListEntity.sunButton.onClickListener += delegate(GameObject obj)
		{
			SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
			this.itemTradeListEntity.ShowSunList();
		};
		this.itemTradeListEntity.moonButton.onClickListener += delegate(GameObject obj)
		{
			SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
			this.itemTradeListEntity.ShowMoonList();
		};
		this.itemTradeListEntity.starButton.onClickListener += delegate(GameObject obj)
		{
			SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
			this.itemTradeListEntity.ShowStarList();
		};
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
		// Switches to the character trade screen.
		SceneManager.Instance.GoToScene(Define.SCENE_GACHA, "rarecoinchara", string.Empty, false);
	}

	private void OnClickItemTradeButton(GameObject obj)
	{
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
	}

	private void UpdateUserMoneyEntity()
	{
		this.userMoneyEntity.SetUserData(DataManager.Instance.GetTUser(), DataManager.Instance.GetPItem(19));
	}

	private void SetEntityData()
	{
		// SetData receives the whole cached mRareCoinShopList, and listeners then go on whatever
		// entries itemTradeObjList holds afterward.
		this.itemTradeListEntity.SetData(DataManager.Instance.gachaDataDto.mRareCoinShopList);
		for (int i = 0; i < this.itemTradeListEntity.itemTradeObjList.Count; i++)
		{
			// entity is declared inside the loop, so each closure captures its own entry;
			// capturing a shared variable would point every button at the same entry.
			ItemTradeEntity entity = this.itemTradeListEntity.itemTradeObjList[i].GetComponent<ItemTradeEntity>();
			entity.button.onClickListener += delegate(GameObject obj)
			{
				this.ClickTradeButton(entity);
			};
		}
	}

	private void ClickTradeButton(ItemTradeEntity entity)
	{
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		int rare_coin = DataManager.Instance.GetTUser().rare_coin;
		// IsTrade decides affordability from the current coin count, and unlike the character
		// screen no capacity check comes first.
		if (entity.IsTrade(rare_coin))
		{
			CommonPopupEntity popupEntity = this.CreatePopUp(CommonPopupEntity.Mode.YESNO, base.gameObject);
			popupEntity.SetTitleLabel(Define.POPUP_MES_RARECOINSHOP_TITLE);
			string text = Define.POPUP_MES_RARECOINSHOP_DETAIL;
			text = text.Replace("#item_name#", entity.GetItemName());
			// A price of 50 builds the coin name, then "50", then the coin unit.
			text = text.Replace("#req_num#", Define.RARECOIN_NAME + entity.GetReqRarecoin().ToString() + Define.STR_UNIT_COIN);
			popupEntity.SetDetailLabel(text);
			popupEntity.yesButton.onClickListener += delegate(GameObject obj)
			{
				// Trade plays the confirm sound itself, so this handler adds none.
				this.Trade(entity);
				popupEntity.Hide();
			};
			popupEntity.noButton.onClickListener += delegate(GameObject obj)
			{
				SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
				popupEntity.Hide();
			};
			popupEntity.Show();
		}
		else
		{
			// When the user cannot afford the item, the yes button leads to the diamond gacha top
			// instead of trading.
			CommonPopupEntity popupEntity = this.CreatePopUp(CommonPopupEntity.Mode.YESNO, base.gameObject, Define.POPUP_MES_RARECOINSHOP_TITLE, Define.POPUP_MES_RARECOINSHOP_ERROR, "str_dia_gacha", null);
			popupEntity.yesButton.onClickListener += delegate(GameObject obj)
			{
				SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
				SceneManager.Instance.GoToScene(Define.SCENE_GACHA, "top", string.Empty, false);
				popupEntity.Hide();
			};
			popupEntity.noButton.onClickListener += delegate(GameObject obj)
			{
				SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
				popupEntity.Hide();
			};
			popupEntity.Show();
		}
	}

	/// <summary>
	/// The API timestamp is updated before the coroutine starts, and the request itself goes out
	/// after the coroutine's 0.18 s wait.
	/// </summary>
	private void Trade(ItemTradeEntity entity)
	{
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		TimeUtil.UpdateApiTimeStamp();
		base.StartCoroutine(RequestTradeApi(entity));
	}

	private void RequestGachaDataApi()
	{
		GameObject gameObject = base.CreateGameObject("Prefabs/Api/GachaDataApi", base.gameObject);
		GachaDataApi apiObj = gameObject.GetComponent<GachaDataApi>();
		apiObj.endRequestListener += delegate(string status)
		{
			// Only OK with errorCode 0 caches the DTO and builds the item list; OK with a nonzero
			// code shows that server code.
			if (status == "OK" && apiObj.dto.errorCode == 0)
			{
				DataManager.Instance.gachaDataDto = apiObj.dto;
				SetEntityData();
			}
			else if (status == "OK" && apiObj.dto.errorCode != 0)
			{
				ShowErrorPopUp(base.gameObject, apiObj.dto.errorCode);
			}
			else if (status == "TIMEOUT" || status == "FAILED")
			{
				string text = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;
				CommonPopupEntity entity = CreatePopUp(CommonPopupEntity.Mode.YES, base.gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, text, "str_retry", string.Empty);
				entity.yesButton.onClickListener += delegate(GameObject obj)
				{
					SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
					entity.Hide();
					// The retry builds a fresh API object, because the current one is destroyed
					// when this callback ends.
					RequestGachaDataApi();
				};
				entity.Show();
			}
			else
			{
				// Any status other than OK, TIMEOUT or FAILED falls back to error code 900001.
				ShowErrorPopUp(base.gameObject, 900001);
			}
			// This runs after every branch, so each request object serves one callback only.
			UnityEngine.Object.Destroy(gameObject);
		};
		apiObj.Request();
	}

	/// <summary>
	/// A retry restarts this coroutine with the same entry, so it waits 0.18 s again and spawns a
	/// new API object.
	/// </summary>
	private IEnumerator RequestTradeApi(ItemTradeEntity entity)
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
				// The trade-detail template gets #item_name# replaced; unlike the character
				// screen, no reward popup appears and isPopup is not set.
				CommonPopupEntity popupEntity2 = CreatePopUp(CommonPopupEntity.Mode.YES, base.gameObject);
				popupEntity2.SetTitleLabel(Define.POPUP_MES_RARECOINSHOP_TITLE);
				string detail = Define.POPUP_MES_RARECOINSHOP_TRADE_DETAIL;
				detail = detail.Replace("#item_name#", entity.GetItemName());
				popupEntity2.SetDetailLabel(detail);
				popupEntity2.yesButton.onClickListener += delegate(GameObject obj)
				{
					SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
					popupEntity2.Hide();
					// After OK, the trade rewards go to ComicUtil, and only the first pending
					// comic number, if any, opens.
					ComicUtil.CheckGetReward(tradeApi.dto.trade_reward_list);
					List<int> list = ComicUtil.GetComicPopupNumList();
					if (list.Count > 0)
					{
						GetRewardPopUpEntity popCmpReward = CreateRewardPopup();
						popCmpReward.InitComic(list[0]);
					}
				};
				popupEntity2.Show();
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
					base.StartCoroutine(RequestTradeApi(entity));
				};
				commonPopupEntity.Show();
			}
			else
			{
				ShowErrorPopUp(base.gameObject, 900001);
			}
			UnityEngine.Object.Destroy(tradeApiObject);
		};
		// The request carries the entry's rare-coin shop id, the same key used to show its price
		// and name.
		tradeApi.Request(entity.GetRarecoinShopId());
	}
}
