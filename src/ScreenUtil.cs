/*
 * Returns the screen's width-to-height ratio; for example, 1920 by 1080 gives about 1.78.
 */
using UnityEngine;

public static class ScreenUtil
{
    /// <summary>
    /// 画面比率を取得
    /// </summary>
    public static float GetAspect()
    {
        float aspect = (float)Screen.width / (float)Screen.height;
        return aspect;
    }


}
