/*
 * Shows a character's status summary, with accessory bonuses written in NGUI color markup: the
 * base value uses [6e4301], and a green [049100] "(+n)" part follows only when the bonus is
 * positive. SetPChara stores the character, calls UpdateAcceBufValue with 0 and null, and then
 * reads the bonus fields. SetEquipAcceData recomputes the bonus for a given accessory and redraws
 * only the life and attack labels, so it needs SetPChara to have run first.
 */
using UnityEngine;
using NorveRio;

/// -----------------------------------------------------------------------------------
/// CharaStatusEntity.cs
///
///  チャラステータスエンティティ
/// -----------------------------------------------------------------------------------
public class CharaStatusEntity : NHGameObject
{
	public UI2DSprite chara2DSprite = null;

	public UISprite attrIconSprite = null;
	public UISprite kindIconSprite = null;
	public UISprite rareIconSprite = null;
	public UISprite evolIconSprite = null;

	public UILabel charaNameLabel = null;
	public UILabel lvLabel = null;
	public UILabel awakeLabel = null;
	public UILabel atkLabel = null;
	public UILabel lifeLabel = null;
    public UILabel TargetNumLabel = null;
	public UILabel skillLabel = null;
    
	//キャラの情報
	public PChara pChara;

    /// <summary>
    /// キャラ情報を格納する
    /// </summary>
    /// <param name="pChara">P chara.</param>
    public void SetPChara (PChara pChara)
    {
        this.pChara = pChara;
        
        //装備のボーナス値取得
		pChara.UpdateAcceBufValue (0, null);
		
		charaNameLabel.text = pChara.strFullName;
		lvLabel.text = ":" + pChara.level + "/" + pChara.max_level;
		awakeLabel.text = ":" + pChara.awake + "/" + pChara.max_awake;

		if (pChara.addAcceLife > 0) {
			// Life 1200 with a bonus of 150 gives "[6e4301]:1200[-][049100](+150)[-]"; a bonus of
			// 0 or less shows only the base part.
			lifeLabel.text = "[6e4301]:" + pChara.life + "[-][049100](+" + pChara.addAcceLife + ")[-]";
		} else {
			lifeLabel.text = "[6e4301]:" + pChara.life + "[-]";
		}
    
		if (pChara.addAcceAtk > 0) {
			atkLabel.text = "[6e4301]:" + pChara.atk + "[-][049100](+" + pChara.addAcceAtk + ")[-]";
		} else {
			atkLabel.text = "[6e4301]:" + pChara.atk + "[-]";
		}
    
		TargetNumLabel.text = "[6e4301]:" + pChara.target_num.ToString () + "[-]";
		skillLabel.text = ":" + pChara.pSkill.name;
        
		//属性・タイプ・レアリティ設定
		attrIconSprite.spriteName = "attr_icon_45_" + pChara.attr;
		kindIconSprite.spriteName = "kind_icon_45_" + pChara.kindSpriteNameNum;
		rareIconSprite.spriteName = "unit_rare_" + pChara.m_rare_id;
		rareIconSprite.MakePixelPerfect ();
        
		//進化済みかどうか
		string evokFlag = pChara.isEvol ? "true" : "false";
		// Evolution state picks "unit_evol_true" or "unit_evol_false" instead of hiding the icon.
		evolIconSprite.spriteName = "unit_evol_" + evokFlag;

        //チャラ2Dスプライト
		string name = "chara_" + pChara.m_chara_id.ToString ("D4");
        
		// Loads from "mini_chara", which differs from the detail panels.
		Sprite sp = ResourcesLoader.Load2DSprite (name, "mini_chara", chara2DSprite.width, chara2DSprite.height);
        
		chara2DSprite.sprite2D = sp;
		chara2DSprite.MakePixelPerfect ();
	}
    
	public void SetEquipAcceData (ulong targetId, ulong tAccessoriesId)
	{
		// The accessory is looked up by id before the recompute, and the labels use the same
		// format as SetPChara.
		pChara.UpdateAcceBufValue (targetId, DataManager.Instance.GetTAccessories (tAccessoriesId));
        
		if (pChara.addAcceLife > 0) {
			lifeLabel.text = "[6e4301]:" + pChara.life + "[-][049100](+" + pChara.addAcceLife + ")[-]";
		} else {
			lifeLabel.text = "[6e4301]:" + pChara.life + "[-]";
		}
		if (pChara.addAcceAtk > 0) {
			atkLabel.text = "[6e4301]:" + pChara.atk + "[-][049100](+" + pChara.addAcceAtk + ")[-]";
		} else {
			atkLabel.text = "[6e4301]:" + pChara.atk + "[-]";
		}
	}
}
