/*
 * Lets the player pick the UI language with three buttons, marking the current one with a child
 * "CheckSprite". Each click plays a confirm sound, sets Localization.language, saves the same
 * string under Define.PREFS_KEY_LANGUAGE, and redraws the marks through SetButton.
 */
using UnityEngine;
using NorveRio;

public class OptionLanguageButton : NHGameObject {

	public UIButton jpnButton;

    public UIButton usaButton;

    public UIButton korButton;

    int languageNum;

    public void Init()
    {
        languageNum = 1;
        SetButton();
        // Each listener ignores the clicked object and calls the matching private handler.
        jpnButton.onClickListener += (obj) =>
        {
            OnClickJpButton();
        };
        usaButton.onClickListener += (obj) =>
        {
            OnClickEnButton();
        };
        korButton.onClickListener += (obj) =>
        {
            OnClickKoButton();
        };
    }


    public void SetButton()
    {
        // Every refresh enables the Japanese and English buttons and leaves the Korean button
        // disabled.
        jpnButton.isEnabled = true;
        usaButton.isEnabled = true;
        korButton.isEnabled = false;

        // All marks are cleared first, so only one stays visible. Any language other than
        // "Japanese" or "English" marks the Korean button.
        jpnButton.gameObject.transform.FindChild("CheckSprite").gameObject.SetActive(false);
        usaButton.gameObject.transform.FindChild("CheckSprite").gameObject.SetActive(false);
        korButton.gameObject.transform.FindChild("CheckSprite").gameObject.SetActive(false);
        if(Localization.language == "Japanese")
        {
            jpnButton.gameObject.transform.FindChild("CheckSprite").gameObject.SetActive(true);
        }
        else if(Localization.language == "English")
        {
            usaButton.gameObject.transform.FindChild("CheckSprite").gameObject.SetActive(true);
        }
        else
        {
            korButton.gameObject.transform.FindChild("CheckSprite").gameObject.SetActive(true);
        }
    }


    /// <summary>
    /// ジャパンを押した時
    /// </summary>
    private void OnClickJpButton()
    {
        SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
        // The string set here is the one SetButton compares against to place the mark.
        Localization.language = "Japanese";

        // PlayerPrefsに保存する
        PlayerPrefsUtil.SaveString(Define.PREFS_KEY_LANGUAGE,"Japanese");

        SetButton();
    }

    /// <summary>
    /// USAボタンを押した時
    /// </summary>
    private void OnClickEnButton()
    {
        SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
        Localization.language = "English";

        // PlayerPrefsに保存する
        PlayerPrefsUtil.SaveString(Define.PREFS_KEY_LANGUAGE,"English");

        SetButton();
    }

    /// <summary>
    /// 韓国ボタンを押した時
    /// </summary>
    private void OnClickKoButton()
    {
        SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
        Localization.language = "Korea";

        // PlayerPrefsに保存する
        PlayerPrefsUtil.SaveString(Define.PREFS_KEY_LANGUAGE,"Korea");

        SetButton();
    }
}
