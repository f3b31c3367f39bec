/*
 * Drives one character or pet icon cell. The Init methods pick a mode: numbered empty party slot,
 * list entry, unselectable entry or pet entry. They fill the portrait and the level, attack and
 * life labels, then set the overlay state. Deselect, Select and the two SetNoSelect overloads
 * switch three overlay sprites, and isSelect and isNoSelect track the current state.
 */
using UnityEngine;

public class CharaIconEntity : NorveRio.NHGameObject
{
	public GameObject onObj;
	public GameObject offObj;
	public UIButton button;
	public UISprite noSprite;
	public UISprite maskSprite;
	public UISprite maskTextSprite;
	public UISprite selectNumSprite;
	
	public UILabel lvLabel;
	public UILabel atkLabel;
	public UILabel lifeLabel;
	public UI2DSprite chara2DSprite;
	
	/// <summary>
	/// Id and level last drawn by SetPChara. Both start at 0, so a character with id 0 and level 0
	/// is treated as already drawn.
	/// </summary>
	int now_m_chara_id = 0;
	int now_level = 0;
	
	public PChara pChara;
	public PPet pPet;
	
	public bool partyMode = true;				//パーティ用娘かフィルター用娘か
	
	public bool isSelect;
	public bool isNoSelect;
	
	public int select_num;
	
	//----------パーティ編集初期設定----------
	public void InitParty (PChara pChara, int set_num)
	{
		this.pChara = pChara;
		Deselect ();
		if (pChara == null) {
			onObj.SetActive (false);
			// An empty slot shows its 1-based number: set_num 0 gives "party_num_1".
			noSprite.spriteName = "party_num_" + (set_num + 1);
			button.enabled = false;
		} else {
			offObj.SetActive (false);
			SetPChara ();
		}
		
		AddPositionZ (gameObject, -1);
		
		button.LockBackgroundColor (Color.white);
	}
	public void InitList (PChara pChara, bool isSelect = false, int select_num = -1)
	{
		this.pChara = pChara;
		offObj.SetActive (false);
		SetPChara ();
		Deselect ();
		if (isSelect == true) {
			// With isSelect true and the default select_num of -1, Select draws "icon_0".
			Select (select_num);
		}
		button.LockBackgroundColor (Color.white);
	}
	public void InitNotSelect (PChara pChara)
	{
		this.pChara = pChara;
		offObj.SetActive (false);
		SetPChara ();
		SetNoSelect ();
		button.LockBackgroundColor (Color.white);
	}
	public void InitPetList (PPet pPet, bool isSelect = false, int select_num = -1)
	{
		this.pPet = pPet;
		offObj.SetActive (false);
		SetPPet ();
		Deselect ();
		if (isSelect == true) {
			Select (select_num);
		}
		button.LockBackgroundColor (Color.white);
	}
	//-----------------------------------
	
	
	//----------状態セット----------
	public void SetPChara ()
	{
		bool flag = true;
		// SetPChara reads pChara without a null check, which is why InitParty only calls it on the
		// non-null branch.
		if (now_m_chara_id == pChara.m_chara_id && now_level == pChara.level) {
			flag = false;
		}
		
		if (flag == true) {
			now_m_chara_id = pChara.m_chara_id;
			now_level = pChara.level;
			
			SetTexture ();
			lvLabel.text = Define.STR_STATUS_LV + pChara.level;
			atkLabel.text = Define.STR_STATUS_ATK + pChara.atk;
			lifeLabel.text = Define.STR_STATUS_LIFE + pChara.life;
		}
	}
	//-----------高速化のため一度テクスチャをセットしたら再度更新はしないようにしてみた-------
	public void SetTexture ()
	{
		// Once a sprite is assigned it is kept, so a later call for a different pChara leaves the
		// old portrait in place.
		if (chara2DSprite.sprite2D != null) {
			return;
		}
		// Asset names zero-pad the id to four digits: id 35 loads "chara_0035".
		string assetNum = "chara_" + pChara.m_chara_id.ToString ("D4");
		Sprite tSprite = ResourcesLoader.Load2DSprite (assetNum, "unit_icon", chara2DSprite.width, chara2DSprite.height);
		if (tSprite != null) {
			chara2DSprite.sprite2D = tSprite;
			chara2DSprite.MakePixelPerfect ();
		} else {
			// A missing asset hides the portrait widget, and nothing in this class enables it
			// again.
			chara2DSprite.enabled = false;
		}
	}
	
	//----------
	void SetPPet ()
	{
		// Pet icons are reloaded and relabeled on every call, with no id or level check.
		string assetNum = "enemy_" + pPet.m_pet_id.ToString ("D4");
		Sprite tSprite = ResourcesLoader.Load2DSprite (assetNum, "pet_icon", chara2DSprite.width, chara2DSprite.height);
		
		if (tSprite != null) {
			chara2DSprite.sprite2D = tSprite;
			chara2DSprite.MakePixelPerfect ();
		} else {
			chara2DSprite.enabled = false;
		}
		
		lvLabel.text = Define.STR_STATUS_LV + pPet.level;
		atkLabel.text = Define.STR_STATUS_ATK + pPet.atk;
		lifeLabel.text = Define.STR_STATUS_LIFE + pPet.life;
	}
	//------------------------------
	
	
	//-------------------------
	public void Deselect ()
	{
		isSelect = false;
		isNoSelect = false;
		
		select_num = -1;
		
		maskSprite.enabled = false;
		maskTextSprite.enabled = false;
		selectNumSprite.enabled = false;
	}
	
	public void Select (int select_num)
	{
		isSelect = true;
		isNoSelect = false;
		
		// Only the local parameter is shifted to 1-based for the sprite name (0 gives "icon_1"),
		// and the select_num field keeps its value.
		select_num ++;
		
		maskSprite.enabled = true;
		maskSprite.spriteName = "mask_icon";
		
		// In filter mode (partyMode false) the mask shows without an order number.
		if (partyMode == true) {
			selectNumSprite.enabled = true;
			selectNumSprite.spriteName = "icon_" + select_num;
		} else {
			selectNumSprite.enabled = false;
		}
	}
	
	public void SetNoSelect ()
	{
		isSelect = false;
		isNoSelect = true;
		
		maskSprite.enabled = true;
		maskTextSprite.enabled = false;
		maskSprite.spriteName = "mask_black";
		selectNumSprite.enabled = false;
	}
	
	public void SetNoSelect (PChara pChara)
	{
		if (pChara == null) {
			return;
		}
		isSelect = false;
		isNoSelect = true;
		
		maskSprite.enabled = false;
		maskTextSprite.enabled = true;
		// Leader takes precedence over deck membership. If neither is above 0, the text sprite
		// stays visible with whatever name it last had.
		if (pChara.leader > 0) {
			maskTextSprite.spriteName = Localization.Get ("mask_leader");
		} else if (pChara.deck > 0) {
			maskTextSprite.spriteName = Localization.Get ("mask_party");
		}
		selectNumSprite.enabled = false;
	}
	//-------------------------
}
