/*
 * Converts attack to battle attack by dividing by 6.4 and truncating, so 100 gives 15.
 */
using UnityEngine;

public static class StatusChangeUtil
{
    private static float keisu = 6.4f;

    public static int GetBattleAtk(int atk)
    {
        int battle_atk = (int)(atk / keisu);
        return battle_atk;
    }
}
