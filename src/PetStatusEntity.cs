/*
 * Fills a pet status panel from a PPet: name, life, attack, awakening, skill name, a leader mark,
 * and a small character image loaded by pet id.
 */
using UnityEngine;
using NorveRio;

public class PetStatusEntity : NHGameObject
{

    public UI2DSprite pet2DSprite;

    public UISprite leaderSprite;

    public UILabel petNameLabel;

    public UILabel lifeLabel;

    public UILabel atkLabel;

    public UILabel awakeLabel;

    public UILabel maxLevelLabel;

    public UILabel skillLabel;

    public GameObject petStatusObj;

    public PPet pPet;

    public void SetPPet(PPet pPet)
    {
        // A null pet only blanks these five labels; the stored pPet, leader mark and image keep
        // their previous values.
        if (pPet == null)
        {
            petNameLabel.text = string.Empty;
            lifeLabel.text = string.Empty;
            atkLabel.text = string.Empty;
            awakeLabel.text = string.Empty;
            skillLabel.text = string.Empty;
            return;
        }

        this.pPet = pPet;
        petNameLabel.text = pPet.name;
        lifeLabel.text = ":" + pPet.maxLife;
        atkLabel.text = ":" + pPet.atk;
        // Awakening is shown as current over maximum, e.g. 2 and 5 give ":2/5".
        awakeLabel.text = ":" + pPet.awake + "/" + pPet.max_awake;
        skillLabel.text = ":" + pPet.pSkill.name;

        // The leader mark shows only when deck equals 1.
        leaderSprite.gameObject.SetActive(pPet.deck == 1);

        // The pet id is padded to four digits, e.g. 12 gives "enemy_0012".
        string assetPath = "enemy_" + pPet.m_pet_id.ToString("D4");
        Sprite sprite = ResourcesLoader.Load2DSprite(assetPath, "mini_chara", (int)pet2DSprite.width, (int)pet2DSprite.height);
        pet2DSprite.sprite2D = sprite;
        pet2DSprite.MakePixelPerfect();
    }
}
