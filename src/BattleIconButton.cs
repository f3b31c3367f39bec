/*
 * Drives one battle icon slot. Each SetChara overload, one for a PChara and one for a PPet,
 * switches the slot to its filled state and loads the portrait on the first call. It then tints
 * the art, shows a hover badge with an SP cost when an action can be paid, and sets the life bar
 * and the mask fills from the unit. The portrait is cached in battle_icon_sprite, so later calls
 * only refresh tint, badge and bars. SetNoChara switches the slot to its empty state.
 */
using UnityEngine;
using NorveRio;

public class BattleIconButton : NHGameObject 
{
    public UIButton battleIconButton;
    public UILabel costVLabel;
    public UISprite attrIconSprite;
    public UISprite maskSprite;
    public UISprite frameSprite;
    public UISprite frameBackSprite;
    public UI2DSprite charaIcon2DSprite;
    protected Sprite battle_icon_sprite;
    public UISprite lifeBarSprite;
    public GameObject noCharaMask;
    protected int lifeBarWidth;

    public int index;
    protected bool isMotion;
    protected bool isNoCharaInit;
    public bool isActive;
    public GameObject onObj;
    public GameObject offObj;
    public GameObject hover;
	public UISprite eventIconSprite;

    void Awake()
    {
        this.lifeBarWidth = this.lifeBarSprite.width;
    }

    public void SetChara(PChara pChara, int now_sp, bool isReach)
    {
        isActive = true;
        this.onObj.SetActive(true);
        this.offObj.SetActive(false);
        // Only the first call loads art. After that battle_icon_sprite is non-null and is reused.
        // Example: m_chara_id 7 with the D4 format gives chara_0007.
        if (this.battle_icon_sprite == null)
        {
            string prefabName = "chara_" + pChara.m_chara_id.ToString("D4");
            this.battle_icon_sprite = ResourcesLoader.Load2DSprite(prefabName, "battle_icon", this.charaIcon2DSprite.width, this.charaIcon2DSprite.height);
            this.charaIcon2DSprite.sprite2D = this.battle_icon_sprite;
            this.charaIcon2DSprite.MakePixelPerfect();
            this.frameBackSprite.spriteName = "chara_bg_" + pChara.attr;
            this.attrIconSprite.spriteName = "attr_" + pChara.attr;
        }

        // A life of exactly zero counts as defeated: the mask is hidden and the art greyed. The
        // badge offers revival only when isRevival is set and now_sp is at least revival_sp.
        if (pChara.life == 0)
        {
            this.maskSprite.enabled = false;
            this.charaIcon2DSprite.color = Color.grey;
            this.frameBackSprite.color = Color.grey;
            if (pChara.isRevival && now_sp >= pChara.revival_sp)
            {
                this.hover.SetActive(true);
                this.eventIconSprite.spriteName = Localization.Get("icon_fukkatsu");
                this.costVLabel.text = pChara.revival_sp.ToString();
            }
            else
            {
                this.hover.SetActive(false);
            }
        }
        else
        {
            maskSprite.enabled = true;
            this.charaIcon2DSprite.color = Color.white;
            this.frameBackSprite.color = Color.white;
            // A living unit shows the skill badge only when all three hold: it has a skill,
            // isReach is true, and now_sp covers the skill's cost.
            if (pChara.isSkill && isReach && now_sp >= pChara.pSkill.skill_sp)
            {
                this.hover.SetActive(true);
                this.eventIconSprite.spriteName = Localization.Get("icon_hitsu");
                this.costVLabel.text = pChara.pSkill.skill_sp.ToString();
            }
            else
            {
                this.hover.SetActive(false);
            }
        }
        // Both fills come from the unit. The life fraction also picks the bar colour in
        // SetLifeBar.
        SetLifeBar(pChara.GetLifePer());
        SetMask(pChara.GetCoolTimePer());
    }

    /// <summary>
    /// The isActive parameter hides the field of the same name, so every non-null pet sets the
    /// field to true whatever the argument is. A null pet switches the slot to its empty state
    /// instead.
    /// </summary>
    public void SetChara(PPet pPet, int now_sp, bool isActive, bool isRevival)
    {
        if (pPet == null)
        {
            SetNoChara();
            return;
        }
        this.isActive = true;
        this.onObj.SetActive(true);
        this.offObj.SetActive(false);
        if (this.battle_icon_sprite == null)
        {
            // Pet portraits use the enemy_ prefix with the prefab number in four digits, for
            // example 12 gives enemy_0012. No attribute art is set for pets.
            string prefabName = "enemy_" + pPet.prefab.ToString("D4");
            this.battle_icon_sprite = ResourcesLoader.Load2DSprite(prefabName, "battle_icon", this.charaIcon2DSprite.width, this.charaIcon2DSprite.height);
            this.charaIcon2DSprite.sprite2D = this.battle_icon_sprite;
            this.charaIcon2DSprite.MakePixelPerfect();
        }

        // An active pet hides the badge and shows full colour. It leaves the mask's enabled state
        // as the last call set it.
        if (isActive)
        {
            this.hover.SetActive(false);
            this.charaIcon2DSprite.color = Color.white;
            this.frameBackSprite.color = Color.white;
        }
        else if (isRevival)
        {
            // While reviving, the mask is hidden. The pet shows full colour with the badge if
            // revival_sp can be paid, and is greyed otherwise.
            maskSprite.enabled = false;
            if (pPet.isRevival && now_sp >= pPet.revival_sp)
            {
                this.hover.SetActive(true);
                this.eventIconSprite.spriteName = Localization.Get("icon_sho");
                this.costVLabel.text = pPet.revival_sp.ToString();
                this.charaIcon2DSprite.color = Color.white;
                this.frameBackSprite.color = Color.white;
            }
            else
            {
                this.hover.SetActive(false);
                this.charaIcon2DSprite.color = Color.grey;
                this.frameBackSprite.color = Color.grey;
            }
        }
        else
        {
            // Neither active nor reviving: the mask is shown. The same affordability test then
            // decides badge and tint, so the white set here turns grey when revival can't be paid.
            maskSprite.enabled = true;
            this.charaIcon2DSprite.color = Color.white;
            this.frameBackSprite.color = Color.white;
            if (pPet.isRevival && now_sp >= pPet.revival_sp)
            {
                this.hover.SetActive(true);
                this.eventIconSprite.spriteName = Localization.Get("icon_sho");
                this.costVLabel.text = pPet.revival_sp.ToString();
                this.charaIcon2DSprite.color = Color.white;
                this.frameBackSprite.color = Color.white;
            }
            else
            {
                this.hover.SetActive(false);
                this.charaIcon2DSprite.color = Color.grey;
                this.frameBackSprite.color = Color.grey;
            }
        }
        SetLifeBar(pPet.GetLifePer());
        SetMask(pPet.GetCoolTimePer());
    }

    public void SetNoChara()
    {
        // isNoCharaInit makes the switch to the empty state happen once. Later calls return at
        // once.
        if (this.isNoCharaInit)
        {
            return;
        }

        isActive = false;
        isNoCharaInit = true;
        this.onObj.SetActive(false);
        this.offObj.SetActive(true);
    }
    
    void SetLifeBar(float per)
    {
        this.lifeBarSprite.fillAmount = per;
        // Colour bands: exactly 1 is blue, above 0.5 green, above 0.2 yellow, otherwise red.
        // Example: 0.5 is not above 0.5, so it shows yellow, and 0.2 shows red.
        if (per == 1f)
        {
            this.lifeBarSprite.spriteName = "lifebar_blue";
        }
        else if (per > 0.5f)
        {
            this.lifeBarSprite.spriteName = "lifebar_green";
        }
        else if (per > 0.2f)
        {
            this.lifeBarSprite.spriteName = "lifebar_yellow";
        }
        else
        {
            this.lifeBarSprite.spriteName = "lifebar_red";
        }
    }

    public void SetMask(float per)
    {
        // per is written into the mask fill as given. Whether the mask is visible at all is
        // decided in SetChara.
        maskSprite.fillAmount = per;
    }
}
