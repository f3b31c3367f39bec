/*
 * Shows one rare-coin shop offer. SetData looks up the item master record and sets the localized
 * name sprite, the coin price and the item icon, and the getters expose the shop id, item name and
 * price. IsTrade compares a held coin count with the price, so 30 held against a price of 30 is
 * enough.
 */
using NorveRio;
using UnityEngine;

public class ItemTradeEntity : NHGameObject
{
	public UI2DSprite itemSprite;

	public UISprite nameSprite;

	public UIButton button;

	public UILabel itemNumLabel;

	public MRareCoinShop mRareCoinShop;

	public MItem mItem;

	public void SetData(MRareCoinShop mRareCoinShop)
	{
		this.mRareCoinShop = mRareCoinShop;
		this.mItem = NHSingletonMonoBehaviour<DataManager>.Instance.GetMItem(mRareCoinShop.item_id);
		this.nameSprite.spriteName = Localization.Get("str_item_" + mRareCoinShop.item_id);
		this.nameSprite.MakePixelPerfect();
		this.itemNumLabel.text = mRareCoinShop.req_coin + Define.STR_UNIT_COIN;
		string path = "item_" + mRareCoinShop.item_id.ToString("D3");
		Sprite sprite = ResourcesLoader.Load2DSprite(path, "small_icon", this.itemSprite.width, this.itemSprite.height);
		this.itemSprite.sprite2D = sprite;
		this.itemSprite.MakePixelPerfect();
	}

	public string GetItemName()
	{
		return this.mItem.name;
	}

	public int GetRarecoinShopId()
	{
		return this.mRareCoinShop.id;
	}

	public int GetReqRarecoin()
	{
		return this.mRareCoinShop.req_coin;
	}

	public bool IsTrade(int haveNum)
	{
		return haveNum >= this.mRareCoinShop.req_coin;
	}
}
