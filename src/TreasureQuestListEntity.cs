/*
 * Sets the art of three sprites from a four-entry table of localized names, chosen by a week
 * number. Weeks 1 to 6 each have a fixed order, and weeks 1 and 4 share one. Any other value, such
 * as 0 or 7, falls to the last branch.
 */
using UnityEngine;
using NorveRio;

public class TreasureQuestListEntity : NHGameObject
{
    public UISprite other1Sprite;
    public UISprite other2Sprite;
    public UISprite other3Sprite;

    /// <summary>
    /// The names are looked up once, when the component instance is created.
    /// </summary>
    string[] spriteNameByWeek = {
        Localization.Get("treasure_rainbow_remain_bg"),
        Localization.Get("treasure_shine_remain_bg"),
        Localization.Get("treasure_star_remain_bg"),
        Localization.Get("treasure_moon_remain_bg")
    };

    public void SetWeekNum(int weekNum)
    {
        // Each branch uses three different entries and leaves one out. For example, weeks 1 and 4
        // skip entry 1. Weeks 1 to 4 all put entry 0 in the third sprite.
        if (weekNum == 1 || weekNum == 4)
        {
            this.other1Sprite.spriteName = spriteNameByWeek[2];
            this.other2Sprite.spriteName = spriteNameByWeek[3];
            this.other3Sprite.spriteName = spriteNameByWeek[0];
        }
        else if (weekNum ==2)
        {
            this.other1Sprite.spriteName = spriteNameByWeek[3];
            this.other2Sprite.spriteName = spriteNameByWeek[1];
            this.other3Sprite.spriteName = spriteNameByWeek[0];
        }
        else if (weekNum == 3)
        {
            this.other1Sprite.spriteName = spriteNameByWeek[1];
            this.other2Sprite.spriteName = spriteNameByWeek[2];
            this.other3Sprite.spriteName = spriteNameByWeek[0];
        }
        else if (weekNum == 5)
        {
            this.other1Sprite.spriteName = spriteNameByWeek[3];
            this.other2Sprite.spriteName = spriteNameByWeek[0];
            this.other3Sprite.spriteName = spriteNameByWeek[1];
        }
        else if (weekNum == 6)
        {
            this.other1Sprite.spriteName = spriteNameByWeek[0];
            this.other2Sprite.spriteName = spriteNameByWeek[1];
            this.other3Sprite.spriteName = spriteNameByWeek[2];
        }
        else
        {
            this.other1Sprite.spriteName = spriteNameByWeek[1];
            this.other2Sprite.spriteName = spriteNameByWeek[2];
            this.other3Sprite.spriteName = spriteNameByWeek[3];
        }
    }
}
