/*
 * Shows one diamond shop entry: the head sprite appears only for shop id 7, the price sprite is
 * named by localizing "str_" plus the price, and the amount is shown with the diamond unit.
 */
using UnityEngine;

public class ShopDiaEntity : NorveRio.NHGameObject {
	public UISprite headSprite;
	public UISprite priceSprite;

	public UIButton button;

	public UILabel itemNumLabel;

	public MShop mShop;
	//////////////////////////////////
	public void SetData(MShop mShop) {
		this.mShop = mShop;

		headSprite.gameObject.SetActive(mShop.id == 7);
		priceSprite.spriteName = Localization.Get("str_" + mShop.price);
		priceSprite.MakePixelPerfect();
		itemNumLabel.text = mShop.num + Define.STR_UNIT_DIA;
	}
}
