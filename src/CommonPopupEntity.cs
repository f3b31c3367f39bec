/*
 * Opens and closes a modal popup by scaling its "Panel/Popup" child with iTween, and keeps the
 * shared DataManager.isPopup flag set while it is open. Show raises the flag and, one frame later,
 * scales the child up to 1. Hide disables both buttons and scales the child to 0. When that tween
 * completes, SetIsClosePopUp clears the flag and destroys the object. The IgnoreTimeScale variants
 * scale without regard to Time.timeScale, and the hide variant destroys after a timed wait instead
 * of a completion callback. While the flag is set, Update maps the Escape key to the popup's
 * buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using NorveRio;

/// <summary>
/// ポップアップ本体
/// </summary>
public class CommonPopupEntity : NHGameObject {

    /// <summary>ポップアップの表示開始遅延</summary>
    public const float SCALE_DELAY = 0.08f;
    /// <summary>ポップアップまでの時間</summary>
    public const float SCALE_DURATION = 0.20f;
    /// <summary>次処理開始までの遅延</summary>
    public const float DELAY_ACTION = 0.18f;

    /// <summary>RootAction.CreatePopUp の種類(1:ボタン1つ 2:はい・いいえ)</summary>
    public static class ButtonType { public const int ONE = 1; public const int YES_NO = 2; }
    /// <summary>
    /// Mode mirrors ButtonType: Mode.YES equals 1 and Mode.YESNO equals 2.
    /// </summary>
    public static class Mode { public const int YES = ButtonType.ONE; public const int YESNO = ButtonType.YES_NO; }

    /// <summary>ポップアップオブジェクト</summary>
    [NonSerialized]
    public GameObject current;
    
    public UIButton yesButton;
    public UIButton noButton;

    public UILabel titleLabel;
    public UILabel detailLabel;

    private TweenScale tween;

    #region パラメータ

    private float scale_delay = SCALE_DELAY;
    /// <summary>
    /// Used as the length of every open and close scale tween, and as the wait before
    /// HideIgnoreTimeScale destroys the object.
    /// </summary>
    private float scale_duration = SCALE_DURATION;

    #endregion

    #region 表示アクション

    /// <summary>
    /// スケールアクションの開始
    /// </summary>
    public void Show()
    {
        DataManager.Instance.isPopup = true;

        StartCoroutine(PlayOpenTween());
    }

    private void Update()
    {
        // Escape is handled only while a popup is open and no load, scene load or quest result is
        // pending. It goes to the no button, and falls back to the yes button only when the no
        // button does not accept events.
        if (DataManager.Instance.isPopup) {
            if (DataManager.Instance.isLoading) {
                return;
            }

            if (SceneManager.Instance.isSceneLoad) {
                return;
            }

            if (DataManager.Instance.questResult != null) {
                return;
            }

            if (Input.GetKeyDown(KeyCode.Escape)) {
                if (noButton.IsButtonEvent()) {
                    noButton.Click();
                } else if (yesButton.IsButtonEvent()) {
                    yesButton.Click();
                }
            }
        }
    }

    /// <summary>
    /// TimeScaleとは別に進行するスケールアクションの開始
    /// </summary>
    public void ShowIgnoreTimeScale()
    {
        GameObject popup = FindChildTransform(gameObject, "Panel/Popup");
        SetScaleToIgnoreTimeScale(popup, 1, 1, 1, scale_duration, iTween.EaseType.linear);
    }

    /// <summary>
    /// 1フレーム待ってからスケールアクションを開始する
    /// </summary>
    /// <returns></returns>
    IEnumerator PlayOpenTween()
    {
        yield return null;
        // ポップアップの画像はScreenボタンの子になっているので子を探す
        GameObject popup = FindChildTransform(gameObject, "Panel/Popup");
        SetScaleTo(popup,1,1,1,scale_duration,iTween.EaseType.linear);
    }

    #endregion

    #region 非表示アクション

    /// <summary>
    /// スケールアクションの終了。
    /// TimeScale分進行が遅くなる
    /// </summary>
    public void Hide()
    {
        // Both buttons are disabled first, so no click is processed while the popup shrinks.
        yesButton.isEnabled = false;
        noButton.isEnabled = false;

        GameObject popup = FindChildTransform(gameObject, "Panel/Popup");

        Hashtable param = new Hashtable();
        param.Add(iTweenKey.X, 0);
        param.Add(iTweenKey.Y, 0);
        param.Add(iTweenKey.Z, 0);
        param.Add(iTweenKey.EASE_TYPE, iTween.EaseType.linear);
        param.Add(iTweenKey.TIME, scale_duration);
        // iTween calls SetIsClosePopUp by name on this gameObject once the scale reaches 0, so the
        // method name and this string must match.
        param.Add(iTweenKey.ON_COMPLETE, "SetIsClosePopUp");
        param.Add(iTweenKey.ON_COMPLETE_TARGET, gameObject);

        iTween.ScaleTo(popup, param);
    }

    public void SetIsClosePopUp(){
        // Clearing the flag ends this popup's Escape handling and lets list screens, whose Update
        // returns early while isPopup is true, react to Escape again.
        DataManager.Instance.isPopup = false;

        Destroy(gameObject);
    }

    /// <summary>
    /// TimeScaleとは切り離されて進行するスケールアクションの終了。
    /// 終了後に破棄する
    /// </summary>
    public void HideIgnoreTimeScale()
    {
        yesButton.isEnabled = false;
        noButton.isEnabled = false;

        GameObject popup = FindChildTransform(gameObject, "Panel/Popup");
        SetScaleToIgnoreTimeScale(popup, 0, 0, 0, scale_duration, iTween.EaseType.linear);
        // The destroy waits the same duration as the tween, measured without time scale. This path
        // does not change DataManager.isPopup.
        StartCoroutine(DestroyIgnoreTimeScale(scale_duration));
    }

    private IEnumerator DestroyIgnoreTimeScale(float time)
    {
        yield return StartCoroutine(WaitForSecondsIgnoreTimeScale(time));
        Destroy(gameObject);
    }

    #endregion

    #region 共通

    public void SetTitleLabel(string text)
    {
        titleLabel.text = text;
    }

    public void SetDetailLabel(string text)
    {
        detailLabel.text = text;
    }

    #endregion
}
