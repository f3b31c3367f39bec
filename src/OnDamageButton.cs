/*
 * Provides a two-position toggle kept in player prefs. Init loads the saved value, defaulting to
 * true, places the knob and hooks the click. Each click flips the value, saves it and moves the
 * knob.
 */
using UnityEngine;
using NorveRio;

public class OnDamageButton : NHGameObject
{
    public UIButton uiButton;
    public GameObject forGround;

    bool isOnDamage = true;

    public void Init()
    {
        if (PlayerPrefsUtil.CheckKey(Define.PREFS_KEY_ON_DAMAGE))
        {
            this.isOnDamage = PlayerPrefsUtil.LoadBool(Define.PREFS_KEY_ON_DAMAGE);
        }
        SetButton();

        // Each call to Init adds another click handler.
        this.uiButton.onClickListener += delegate (GameObject obj)
        {
            this.OnClickOnDamageButton();
        };
    }

    public void SetButton()
    {
        if(this.isOnDamage)
        {
            // True puts the knob at x 33 and false at x -33.
            SetPosition(this.forGround, 33f, 0f, 0f);
        }
        else
        {
            SetPosition(this.forGround, -33f, 0f, 0f);
        }
    }

    void OnClickOnDamageButton()
    {
        SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
        this.isOnDamage = !isOnDamage;
        PlayerPrefsUtil.SaveBool(Define.PREFS_KEY_ON_DAMAGE, isOnDamage);
        SetButton();
    }
}
