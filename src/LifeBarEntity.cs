/*
 * Fills a life bar from a character's life fraction and colours it by band. SetReverse mirrors the
 * bar horizontally through a negative x scale.
 */
using UnityEngine;
using NorveRio;

public class LifeBarEntity : NHGameObject
{
    public UILabel lifeLabel;
    public UISprite lifeBarSprite;

    public void SetLife(PBaseChara pData)
    {
        SetLifeBar(pData.GetLifePer());
    }

    void SetLifeBar(float per)
    {
        this.lifeBarSprite.fillAmount = per;
        // The bands are exactly 1 for blue, above 0.5 for green, above 0.2 for yellow, otherwise
        // red. Example: 0.3 shows yellow.
        if (per == 1f)
        {
            this.lifeBarSprite.spriteName = "battle_lifebar_b";
        }
        else if (per > 0.5f)
        {
            this.lifeBarSprite.spriteName = "battle_lifebar_g";
        }
        else if (per > 0.2f)
        {
            this.lifeBarSprite.spriteName = "battle_lifebar_y";
        }
        else
        {
            this.lifeBarSprite.spriteName = "battle_lifebar_r";
        }
    }

    public void SetReverse()
    {
        SetScale(this.gameObject, -1f, 1f, 1f);
    }
}
