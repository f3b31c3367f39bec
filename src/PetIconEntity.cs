/*
 * Shows one pet slot. InitParty draws either the empty state or, through SetIcon, a filled card
 * with attribute background, portrait, stats and a name label. SetMask toggles the overlay.
 */
using UnityEngine;

public class PetIconEntity : NorveRio.NHGameObject
{
	public GameObject onObj;
	public GameObject offObj;
	public UIButton button;
	public UISprite charaBGSprite;
	public UISprite attrIconSprite;
	public UILabel lvLabel;
	public UILabel atkLabel;
	public UILabel lifeLabel;
	public UILabel skillLabel;
	public UI2DSprite chara2DSprite;
	
	public PPet pPet;
	
	public UISprite maskSprite;
	
	//----------パーティ編集初期設定----------
	public void InitParty (PPet pPet)
	{
		button.LockBackgroundColor (Color.white);
		
		// With a null pet, this.pPet keeps its previous value, since only SetIcon assigns it.
		if (pPet == null) {
			onObj.SetActive (false);
		} else {
			offObj.SetActive (false);
			SetIcon (pPet);
		}
		SetMask (false);
	}
	//-----------------------------------
	
	//----------状態セット----------
	public void SetIcon (PPet pPet)
	{
		this.pPet = pPet;
		if (pPet == null) {
			offObj.SetActive (true);
			onObj.SetActive (false);
			return;
		}
		offObj.SetActive (false);
		onObj.SetActive (true);
		
		charaBGSprite.spriteName = "matto_" + pPet.attr;
		button.LockBackgroundSprite (charaBGSprite.spriteName);
		
		attrIconSprite.spriteName = "attr_icon_25_" + pPet.attr;
		
		// Pet portraits use the enemy prefix with a four-digit id: m_pet_id 7 loads "enemy_0007"
		// from the help icon group.
		string assetNum = "enemy_" + pPet.m_pet_id.ToString ("D4");
		Sprite tSprite = ResourcesLoader.Load2DSprite (assetNum, "help_icon", chara2DSprite.width, chara2DSprite.height);
		if (tSprite != null) {
			chara2DSprite.sprite2D = tSprite;
			chara2DSprite.MakePixelPerfect ();
		} else {
			Debug.Log ("ペットアイコンなし");
			// This path disables the portrait, and a later successful load here does not enable it
			// again.
			chara2DSprite.enabled = false;
		}
		lvLabel.text = Define.STR_STATUS_LV + pPet.level;
		atkLabel.text = Define.STR_STATUS_ATK + pPet.atk;
		lifeLabel.text = Define.STR_STATUS_LIFE + pPet.life;

		MSkill mSkill = DataManager.Instance.GetMSkill (pPet.m_skill_id);
		skillLabel.text = pPet.name;
	}
	//------------------------------
	
	
	//-------------------------
	public void SetMask (bool isActive)
    {
		maskSprite.enabled = isActive;
	}
	//-------------------------
}
