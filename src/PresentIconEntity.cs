/*
 * Renders one present entry. SetData hides every reward icon, stores the present and shows its
 * title, detail and date. By kind, it then shows one icon and either loads the item sprite or
 * prefixes the detail text with a highlighted amount.
 */
using UnityEngine;

using NorveRio;

public class PresentIconEntity : NHGameObject {
	public UIButton getButton;

	public UI2DSprite item2DSprite; // chrara = battle_icon,  pet = pet_icon, equip = icon
	public UI2DSprite dia2DSprite;
	public UI2DSprite jenny2DSprite;
	public UI2DSprite rareCoin2DSprite;

	public UILabel titleLabel;
	public UILabel detailLabel;
	public UILabel dateLabel;

	public GameObject iconObj;

	/////////////////////
	public TPresent tPresemt;

	private System.DateTime date;

	////////////////////////////
	public void SetData(TPresent tPresemt) {
		HiddenAllIcon();

		this.tPresemt = tPresemt;
		
		// DateTime.Parse throws on a string it cannot parse, so a malformed date leaves the icons
		// hidden and the labels unchanged.
		date = System.DateTime.Parse(tPresemt.date);
		titleLabel.text = tPresemt.title;
		detailLabel.text = tPresemt.detail;
		// Month and day are not zero-padded, so single-digit values print as one digit.
		dateLabel.text = date.Year + "/" + date.Month + "/" + date.Day;

		string name = string.Empty;

		// A kind outside 1 to 7 leaves every icon hidden and the detail text plain.
		switch(tPresemt.kind) {
			// Character and pet kinds activate the item icon again, which HiddenAllIcon has
			// just hidden.
			case 1: //chara
				item2DSprite.gameObject.SetActive(true);
				// Character and pet ids are zero-padded to four digits, so id 7 becomes
				// "chara_0007"; items and equipment below use three digits.
				name = "chara_" + tPresemt.item_id.ToString("D4");
				item2DSprite.sprite2D = ResourcesLoader.Load2DSprite(name, "battle_icon", item2DSprite.width, item2DSprite.height);
				break;
			case 2: // pet
				item2DSprite.gameObject.SetActive(true);
				name = "enemy_" + tPresemt.item_id.ToString("D4");
				item2DSprite.sprite2D = ResourcesLoader.Load2DSprite(name, "pet_icon", item2DSprite.width, item2DSprite.height);
				break;
			case 3: // dia
				dia2DSprite.gameObject.SetActive(true);

				// NGUI colour tags ([ffff00] ... [-]) show the amount in yellow ahead of the
				// detail text.
				detailLabel.text = "[ffff00]【" + tPresemt.num + Define.STR_UNIT_DIA + "】[-]" + tPresemt.detail;
				break;
			case 4: // item
				item2DSprite.gameObject.SetActive(true);
				name = "item_" + tPresemt.item_id.ToString("D3");
				// Item icons load at a fixed 200 by 200 rather than at the widget's own size.
				item2DSprite.sprite2D = ResourcesLoader.Load2DSprite(name, "small_icon", 200, 200);

				// Item 19 uses the coin unit instead of the item unit.
				if(tPresemt.item_id == 19) {
					detailLabel.text = "[ffff00]【" + tPresemt.num + Define.STR_UNIT_COIN + "】[-]" + tPresemt.detail;
				}
				else {
					detailLabel.text = "[ffff00]【" + tPresemt.num + Define.STR_UNIT_ITEM + "】[-]" + tPresemt.detail;
				}
				break;
			case 5: // equip
				item2DSprite.gameObject.SetActive(true);
				name = "accessories_" + tPresemt.item_id.ToString("D3");
				item2DSprite.sprite2D = ResourcesLoader.Load2DSprite(name, "icon", item2DSprite.width, item2DSprite.height);
				break;
			case 6: // moeny
				jenny2DSprite.gameObject.SetActive(true);

				detailLabel.text = "[ffff00]【" + tPresemt.num + Define.STR_UNIT_MONEY + "】[-]" + tPresemt.detail;
				break;
			case 7: // rare_coin
				rareCoin2DSprite.gameObject.SetActive(true);

				detailLabel.text = "[ffff00]【" + tPresemt.num + Define.STR_UNIT_COIN + "】[-]" + tPresemt.detail;
				break;
		}
	}

	private void HiddenAllIcon() {
		item2DSprite.gameObject.SetActive(false);
		dia2DSprite.gameObject.SetActive(false);
		jenny2DSprite.gameObject.SetActive(false);
		rareCoin2DSprite.gameObject.SetActive(false);
	}

	////////////////////////////////////////
}
