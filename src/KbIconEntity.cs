/*
 * Places a knock-out icon at the height for its lane, picks the icon by alive state, and shows the
 * time converted from frames to whole seconds at the target frame rate.
 */
using UnityEngine;
using NorveRio;

public class KbIconEntity : NHGameObject
{
    public UISprite kbIconSprite;
    public UILabel kbOutTimeLabel;
    float[] posYArray = { -150f, -95f, -40f, 15f, 70f, 125f, 180f };

    public void SetKbIcon(bool isAlive, int lane, int kb_out_time)
    {
        // lane indexes posYArray, so it must be 0 to 6.
        AddPositionY(this.gameObject, posYArray[lane]);
        if (isAlive)
        {
            kbIconSprite.spriteName = "kb_out_icon1";
        }
        else
        {
            kbIconSprite.spriteName = "kb_out_icon2";
        }
        UpdateTimeLabel(kb_out_time);
    }

    public void UpdateTimeLabel(int kb_out_time)
    {
        int showTime = 0;
        // The full duration shows its exact seconds. Any other non-zero count shows floor plus
        // one. Example at 60 fps: 90 frames shows 2, and exactly 60 frames also shows 2.
        if(kb_out_time == Define.BATTLE_KB_OUT_TIME)
        {
            showTime = Define.BATTLE_KB_OUT_TIME / Application.targetFrameRate;
        }
        else if(kb_out_time == 0)
        {
            showTime = 0;
        }
        else
        {
            showTime = (kb_out_time / Application.targetFrameRate) + 1;
        }
        kbOutTimeLabel.text = showTime.ToString();
    }
}
