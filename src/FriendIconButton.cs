/*
 * Displays a friend's character as a selectable icon. SetData fills the name, user level, attack,
 * life and battle icon from a PChara and starts the icon unselected. UpdateSelect keeps isSelect
 * and the selection marker in step.
 */
using NorveRio;
using UnityEngine;

public class FriendIconButton : NHGameObject
{
	public UIButton button;

	public UISprite mIconCharaBgSprite;

	public UISprite mIconCharaFrameSprite;

	public UI2DSprite mIconChara2DSprite;

	public UILabel mNameLabel;

	public UILabel mLvLabel;

	public UILabel mAtkLabel;

	public UILabel mLifeLabel;

	public UISprite mIconSelectedSprite;

	public bool isSelect;

	public PChara pChara;

	public void SetData(PChara pChara)
	{
		this.pChara = pChara;
		this.mNameLabel.text = pChara.username;
		this.mLvLabel.text = Define.STR_STATUS_LV + pChara.userlv;
		this.mAtkLabel.text = Define.STR_STATUS_ATK + pChara.atk;
		this.mLifeLabel.text = Define.STR_STATUS_LIFE + pChara.maxLife;
		// Character ids are zero-padded to four digits, so id 12 loads "chara_0012".
		string path = "chara_" + pChara.m_chara_id.ToString("D4");
		this.mIconChara2DSprite.enabled = true;
		this.mIconChara2DSprite.sprite2D = ResourcesLoader.Load2DSprite(path, "battle_icon", this.mIconChara2DSprite.width, this.mIconChara2DSprite.height);
		this.mIconSelectedSprite.gameObject.SetActive(false);
	}

	public void UpdateSelect(bool equipFlg)
	{
		// isSelect mirrors the marker's visibility, so callers can read the selection state
		// without querying the sprite.
		this.isSelect = equipFlg;
		this.mIconSelectedSprite.gameObject.SetActive(equipFlg);
	}
}
