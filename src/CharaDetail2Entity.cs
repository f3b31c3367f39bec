/*
 * Fills the skill detail panel from a PChara. Skill values come from pChara.pSkill, the skill
 * level is shown out of a fixed 10, the portrait is loaded from "detail", and a Spine model is
 * built from the MChara prefab number with its scale reset to 1. As with the character detail
 * panel, SetPChara must run before SetSpineVisible.
 */
using UnityEngine;
using NorveRio;

/// -----------------------------------------------------------------------------------
/// CharaDetail2Entity.cs
/// -----------------------------------------------------------------------------------
public class CharaDetail2Entity : NHGameObject
{
	public UI2DSprite chara2DSprite = null;
	
	public UILabel prefixNameLabel = null;
	public UILabel charaNameLabel = null;
	public UILabel skillNameLabel = null;
	public UILabel lvLabel = null;
	public UILabel useSpLabel = null;
	public UILabel atkLabel = null;
	public UILabel atkFrameLabel = null;
	public UILabel reachLabel = null;
	public UILabel targetNumLabel = null;
	public UILabel attr1Label = null;
	public UILabel attr2Label = null;
	public UILabel attr3Label = null;
	public UI2DSprite closeSprite = null;
	public UILabel detailLabel = null;
	
	public GameObject spineField = null;
	public GameObject charaSpineEntityPrefab = null;
	private GameObject chara;
	
	public PChara pChara;
	
    //スキル情報を設定(常設)
	public void SetPChara (PChara pChara)
	{
		this.pChara = pChara;

		// The skill object is read without a check, so a PChara without pSkill fails here.
		PSkill sChara = pChara.pSkill;
		skillNameLabel.text = Define.STR_STATUS_SKILL + ":" + sChara.name;
		prefixNameLabel.text = pChara.prefix;
		charaNameLabel.text = pChara.name;
		// The maximum is fixed at 10; skill level 3 shows as ":3/10".
		lvLabel.text = ":" + sChara.level + "/" + 10;
		// Shows viewAtk rather than a raw attack field.
		atkLabel.text = ":" + sChara.viewAtk;
		atkFrameLabel.text = ":" + sChara.strAtkFrame;
		reachLabel.text = ":" + sChara.strReach;
		targetNumLabel.text = ":" + sChara.target_num;
		attr1Label.text = ":" + sChara.atk_attr1 + "%";
		attr2Label.text = ":" + sChara.atk_attr2 + "%";
		attr3Label.text = ":" + sChara.atk_attr3 + "%";
		useSpLabel.text = ":" + sChara.skill_sp;
		detailLabel.text = sChara.detail;

		//チャラ2Dスプライト、サイズそのままで作成
		string name = "chara_" + pChara.m_chara_id.ToString ("D4");
        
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
		// Resets the created model to unit scale after creation.
		SetScale (chara, 1, 1, 1);
	}
	
	public void SetSpineVisible (bool visible)
	{
		// Needs chara, which only SetPChara assigns.
		chara.gameObject.SetActive (visible);
		closeSprite.gameObject.SetActive (visible);
	}
}
