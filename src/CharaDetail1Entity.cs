/*
 * Fills a character detail panel from a PChara. It sets text labels prefixed with ":", builds icon
 * sprite names from the character's fields, loads a portrait from "detail" at the sprite's current
 * size, and creates a Spine model. The model number comes from the master MChara prefab, while the
 * portrait uses m_chara_id. SetPChara must run before SetSpineVisible, because it is the only
 * place chara is assigned, and each call creates one more Spine object under spineField.
 */
using UnityEngine;
using NorveRio;

/// -----------------------------------------------------------------------------------
/// CharaDetail1Entity.cs
/// -----------------------------------------------------------------------------------
public class CharaDetail1Entity : NHGameObject
{
	public UI2DSprite chara2DSprite = null;
	
	public UISprite attrIconSprite = null;
	public UISprite kindIconSprite = null;
	public UISprite rareIconSprite = null;
	public UISprite evolIconSprite = null;
	
	public UILabel prefixNameLabel = null;
	public UILabel charaNameLabel = null;
	public UILabel lvLabel = null;
	public UILabel awakeLabel = null;
	public UILabel kindLabel = null;
	public UILabel lifeLabel = null;
	public UILabel revivalLabel = null;
	public UILabel atkLabel = null;
	public UILabel bonusSpLabel = null;
	public UILabel atkFrameLabel = null;
	public UILabel reachLabel = null;
	public UILabel targetNumLabel = null;
	public UILabel spdLabel = null;
	public UILabel attr1Label = null;
	public UILabel attr2Label = null;
	public UILabel attr3Label = null;
	public UILabel detailLabel = null;
	
	public UI2DSprite closeSprite = null;
	
	public GameObject spineField = null;
	public GameObject charaSpineEntityPrefab = null;
	/// <summary>
	/// Spine object from the latest SetPChara call; SetSpineVisible toggles it.
	/// </summary>
	private GameObject chara;
    
	public PChara pChara;
	
	//キャラ情報を設定する
	public void SetPChara (PChara pChara)
	{
		this.pChara = pChara;
		
		prefixNameLabel.text = pChara.prefix;
		charaNameLabel.text = pChara.name;
		// Level 5 of 40 shows as ":5/40".
		lvLabel.text = ":" + pChara.level + "/" + pChara.max_level;
		awakeLabel.text = ":" + pChara.awake + "/" + pChara.max_awake;
		kindLabel.text = ":" + pChara.strKind;
		lifeLabel.text = ":" + pChara.life;
		revivalLabel.text = ":" + pChara.revival_sp;
		atkLabel.text = ":" + pChara.atk;
		bonusSpLabel.text = ":" + pChara.bonus_sp;
		atkFrameLabel.text = ":" + pChara.strAtkFrame;
		reachLabel.text = ":" + pChara.strReach;
		targetNumLabel.text = ":" + pChara.target_num;
		spdLabel.text = ":" + pChara.strSpd;
		// Attribute rates are shown as percentages; a value of 30 becomes ":30%".
		attr1Label.text = ":" + pChara.atk_attr1 + "%";
		attr2Label.text = ":" + pChara.atk_attr2 + "%";
		attr3Label.text = ":" + pChara.atk_attr3 + "%";
		detailLabel.text = pChara.detail;
		
		// The sprite name ends with the raw attribute value, so an attr of 2 selects
		// "attr_icon_45_2".
		attrIconSprite.spriteName = "attr_icon_45_" + pChara.attr;
		kindIconSprite.spriteName = "kind_icon_45_" + pChara.kindSpriteNameNum;
		rareIconSprite.spriteName = "unit_rare_" + pChara.m_rare_id;
		rareIconSprite.MakePixelPerfect ();
		// The evolution icon is shown only for evolved characters, unlike CharaStatusEntity, which
		// swaps sprites instead.
		evolIconSprite.gameObject.SetActive (pChara.isEvol);
		
		//チャラ2Dスプライト、サイズそのままで作成
		string name = "chara_" + pChara.m_chara_id.ToString ("D4");
        
		// m_chara_id is padded to four digits, so 7 loads "chara_0007".
		Sprite sp = ResourcesLoader.Load2DSprite (name, "detail", chara2DSprite.width, chara2DSprite.height);
        
		chara2DSprite.sprite2D = sp;
		chara2DSprite.MakePixelPerfect ();
		
		//キャラSPINE情報作成
		MChara mChara = DataManager.Instance.GetMChara (pChara.m_chara_id);
		chara = CreateGameObject (charaSpineEntityPrefab, spineField);
		chara.layer = 0;
		CharaSpineEntity charaSpineEntity = chara.GetComponent<CharaSpineEntity> ();
		//"chara_0001"
		string modelName = "chara_" + mChara.prefab.ToString ("D4");
		charaSpineEntity.CreateSpineGameObject (modelName, 0.45f, "1_normal", Define.MOTIONS [0]);
	}
	
	public void SetSpineVisible (bool visible)
	{
		// Shows or hides the Spine model and the close sprite together.
		chara.gameObject.SetActive (visible);
		closeSprite.gameObject.SetActive (visible);
	}
}
