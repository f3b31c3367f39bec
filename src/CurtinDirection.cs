/*
 * Moves a curtain made of left, right and center pieces between open and closed layouts. SetClose
 * and SetOpen place the pieces at once, while Open and Close move them toward similar targets over
 * one second with the given easing. The shared isOpen flag turns Open into a no-op when the
 * curtain is already open, and Close into a no-op when it is already closed.
 */
using System;
using NorveRio;
using UnityEngine;

public class CurtinDirection : NHGameObject {

    public GameObject curtinLeft;
    public GameObject curtinRight;
    public GameObject curtinCenter;

    /// <summary>
    /// Starts true, so Open does nothing until Close or SetClose has run.
    /// </summary>
    private Boolean isOpen = true;

    /// <summary>
    /// In the closed layout the sides sit at x = -250 and x = 250 and the center drops to y = 250,
    /// with each piece keeping its other coordinate.
    /// </summary>
    public void SetClose() {
        SetPosition(curtinLeft, -250, curtinLeft.transform.localPosition.y, 0);
        SetPosition(curtinRight, 250, curtinLeft.transform.localPosition.y, 0);
        SetPosition(curtinCenter, curtinCenter.transform.localPosition.x, 250, 0);
        isOpen = false;
    }

    public void SetOpen() {
        SetPosition(curtinLeft, -1000, curtinLeft.transform.localPosition.y, 0);
        SetPosition(curtinRight, 1000, curtinLeft.transform.localPosition.y, 0);
        SetPosition(curtinCenter, curtinCenter.transform.localPosition.x, 720, 0);
        isOpen = true;
    }

    public void Open() {
        if (isOpen) return;
        float delay_time = 1.0f;
        // Open moves the sides out to ±1200, further than the ±1000 that SetOpen uses, while the
        // center goes to y = 720 in both.
        SetMoveTo(curtinLeft, -1200, curtinLeft.transform.localPosition.y, delay_time, iTween.EaseType.easeInQuad);
        SetMoveTo(curtinRight, 1200, curtinRight.transform.localPosition.y, delay_time, iTween.EaseType.easeInQuad);
        SetMoveTo(curtinCenter, curtinCenter.transform.localPosition.x, 720, delay_time, iTween.EaseType.linear);

        // The flag flips when the movement starts rather than when it ends, so a Close during the
        // opening move is accepted.
        isOpen = true;
    }

    public void Close() {
        if (!isOpen) return;
        float delay_time = 1.0f;
        SetMoveTo(curtinLeft, -250, curtinLeft.transform.localPosition.y, delay_time, iTween.EaseType.easeInQuad);
        SetMoveTo(curtinRight, 250, curtinRight.transform.localPosition.y, delay_time, iTween.EaseType.easeInQuad);
        SetMoveTo(curtinCenter, curtinCenter.transform.localPosition.x, 250, delay_time, iTween.EaseType.linear);

        isOpen = false;
    }

}
