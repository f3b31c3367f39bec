/*
 * Shows one accessory slot on a button. SetData fills the kind and rarity text, the level and the
 * small icon from a PAccessories, and hands a null argument to ClearData. ClearData empties the
 * slot and can show the plus sprite in its place. ChangeColor tints every visual part, and dims
 * the detail text when the tint is not white.
 */
using NorveRio;
using UnityEngine;

public class EquipAccessoriesButton : NHGameObject
{
	public UIButton button;

	public GameObject groupAccessories;

	public UI2DSprite img2DSprite;

	public UILabel detailLabel;

	public UILabel lvLabel;

	public UISprite plusSprite;

	public ulong id;

	public UISprite btn_nonebg;

	public UISprite btn_bg;

	public PAccessories pAccessories;

	/// <summary>
	/// A null argument clears the slot with the plus sprite hidden, so callers can pass an empty
	/// slot straight in.
	/// </summary>
	public void SetData(PAccessories pAccessories)
	{
		if (pAccessories == null)
		{
			this.ClearData(false);
			return;
		}
		this.groupAccessories.SetActive(true);
		this.pAccessories = pAccessories;
		this.id = pAccessories.id;
		this.detailLabel.text = Define.ACCESSORIES_KIND_STR[pAccessories.kind] + "\n" + Define.ACCESSORIES_RARE_STR[pAccessories.mRareId];
		this.lvLabel.text = "Lv" + pAccessories.level;
		this.plusSprite.gameObject.SetActive(false);
		// The icon asset name pads the master id to three digits, so id 7 loads "accessories_007".
		string path = "accessories_" + pAccessories.mAccessoriesId.ToString("D3");
		this.img2DSprite.enabled = true;
		this.img2DSprite.sprite2D = ResourcesLoader.Load2DSprite(path, "small_icon", this.img2DSprite.width, this.img2DSprite.height);
	}

	public void ClearData(bool equipFlg)
	{
		// A zero id together with a null pAccessories marks the slot as empty for any caller that
		// reads these fields.
		this.id = 0uL;
		this.pAccessories = null;
		this.groupAccessories.SetActive(false);
		this.detailLabel.text = string.Empty;
		this.lvLabel.text = string.Empty;
		this.img2DSprite.enabled = false;
		this.plusSprite.gameObject.SetActive(equipFlg);
	}

	public void ChangeColor(Color col)
	{
		if (this.btn_nonebg != null)
		{
			this.btn_nonebg.color = col;
		}
		if (this.btn_bg != null)
		{
			this.btn_bg.color = col;
		}
		this.img2DSprite.color = col;
		this.lvLabel.color = col;
		this.plusSprite.color = col;
		// For any non-white tint, the detail text gets the base font colour with its RGB halved
		// instead of the tint itself, and its alpha is kept.
		if (col == Color.white)
		{
			this.detailLabel.color = Define.FONT_COLOR;
		}
		else
		{
			Color fONT_COLOR = Define.FONT_COLOR;
			fONT_COLOR.r /= 2f;
			fONT_COLOR.g /= 2f;
			fONT_COLOR.b /= 2f;
			this.detailLabel.color = fONT_COLOR;
		}
		this.detailLabel.effectColor = col;
	}
}
