/*
 * Shows one of three sprite variants for values 0 to 29, with smaller values picking the
 * higher-numbered variant, and hides the sprite for negative values or values of 30 and above.
 */
using UnityEngine;
using NorveRio;

public class AseEntity : NHGameObject
{
    public UISprite aseSprite;

    public void SetAse(int lessKB)
    {
        if (lessKB < 0)
        {
            this.aseSprite.enabled = false;
        }
        else if (lessKB < 10)
        {
            // Example: 5 falls below 10 and shows ase_3. 25 skips the first two bands and shows
            // ase_1.
            this.aseSprite.enabled = true;
            this.aseSprite.spriteName = "ase_3";
        }
        else if (lessKB < 20)
        {
            this.aseSprite.enabled = true;
            this.aseSprite.spriteName = "ase_2";
        }
        else if (lessKB < 30)
        {
            this.aseSprite.enabled = true;
            this.aseSprite.spriteName = "ase_1";
        }
        else
        {
            this.aseSprite.enabled = false;
        }
    }
}
