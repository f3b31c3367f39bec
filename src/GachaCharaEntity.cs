/*
 * Shows one gacha character with its full name, its battle icon loaded by a four-digit padded id,
 * and a rarity badge whose sprite name is "gacha_rare" followed by m_rare_id.
 */
using NorveRio;
using UnityEngine;

public class GachaCharaEntity : NHGameObject
{
	public UILabel nameLabel;

	public UI2DSprite chara2DSprite;

	public UISprite rareSprite;

	public MChara mChara;

	public void SetData(MChara mChara)
	{
		this.mChara = mChara;
		this.nameLabel.text = mChara.fullName;
		this.rareSprite.spriteName = "gacha_rare" + mChara.m_rare_id;
		this.rareSprite.MakePixelPerfect();
		string path = "chara_" + mChara.id.ToString("D4");
		this.chara2DSprite.enabled = true;
		this.chara2DSprite.sprite2D = ResourcesLoader.Load2DSprite(path, "battle_icon", this.chara2DSprite.width, this.chara2DSprite.height);
	}
}
