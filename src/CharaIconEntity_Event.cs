/*
 * Shows one helper or friend slot on the party screen. InitParty draws either the empty state or a
 * filled card through SetIcon. InitOnline turns the slot into an inactive placeholder with its
 * button disabled. SetIcon can also be called directly to swap the character, since it toggles the
 * on and off objects itself.
 */
using UnityEngine;

public class CharaIconEntity_Event : NorveRio.NHGameObject
{
	public GameObject onObj;
	public GameObject offObj;
	public UIButton button;
	public UISprite charaBGSprite;
    public UISprite noFriendBGSprite;
    public UISprite onlineFriendBGSprite;
	public UISprite attrIconSprite;
	public UISprite kindIconSprite;
	public UISprite rareStarSprite;
	public UILabel lvLabel;
	public UILabel atkLabel;
	public UILabel lifeLabel;
	public UILabel nameLabel;
	public UI2DSprite Chara2DSprite;
	public UISprite maskSprite;
	
	public PChara pChara;
	
	//----------パーティ編集初期設定----------
	public void InitParty (PChara pChara)
	{
		this.pChara = pChara;
		
		button.LockBackgroundColor (Color.white);
        // Party slots hide the online background, while InitOnline hides the no-friend background
        // instead, so each mode leaves only its own background.
        onlineFriendBGSprite.enabled = false;
        
		if (pChara == null) {
			onObj.SetActive (false);
		} else {
			offObj.SetActive (false);
			SetIcon (pChara);
		}
		SetMask (false);
	}
	
    public void InitOnline()
    {
        onObj.SetActive(false);

        button.LockBackgroundColor(Color.white);
        button.enabled = false;
        noFriendBGSprite.enabled = false;
        SetMask(false);
    }
	//-----------------------------------
	
	//----------状態セット----------
	public void SetIcon (PChara pChara)
	{
		this.pChara = pChara;
		if (pChara == null) {
			offObj.SetActive (true);
			onObj.SetActive (false);
			return;
		}
		offObj.SetActive (false);
		onObj.SetActive (true);
		
		charaBGSprite.spriteName = "matto_" + pChara.attr;
		// Background and attribute icon both key off attr: attr 3 gives "matto_3" and
		// "attr_icon_25_3", and the background name is also locked onto the button.
		button.LockBackgroundSprite (charaBGSprite.spriteName);
		
		attrIconSprite.spriteName = "attr_icon_25_" + pChara.attr;
		kindIconSprite.spriteName = "kind_icon_25_" + pChara.kindSpriteNameNum;
		
		rareStarSprite.spriteName = "unit_help_rare_" + pChara.m_rare_id;
		rareStarSprite.MakePixelPerfect ();
		
		string assetNum = "chara_" + pChara.m_chara_id.ToString ("D4");
		Sprite tSprite = ResourcesLoader.Load2DSprite (assetNum, "help_icon", Chara2DSprite.width, Chara2DSprite.height);
		
		if (tSprite != null) {
			// Re-enabled here because an earlier call with a missing asset may have disabled it.
			Chara2DSprite.enabled = true;
			Chara2DSprite.sprite2D = tSprite;
			Chara2DSprite.MakePixelPerfect ();
		} else {
			Chara2DSprite.enabled = false;
		}
		
		lvLabel.text = Define.STR_STATUS_LV + pChara.level;
		atkLabel.text = Define.STR_STATUS_ATK + pChara.atk;
		lifeLabel.text = Define.STR_STATUS_LIFE + pChara.life;
		
		nameLabel.text = pChara.username;
	}
	//------------------------------
	
	
	//-------------------------
	public void SetMask (bool isActive)
    {
		maskSprite.enabled = isActive;
	}
	//-------------------------
}
