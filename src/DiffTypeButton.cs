/*
 * Switches a button's look by adding or removing an _off suffix on its background sprite name.
 * SetActive(false) also sets isLock, which nothing here clears. SetSelect makes the same suffix
 * change and then passes the resulting name to the UIButton's LockBackgroundSprite.
 */
using UnityEngine;
using NorveRio;

public class DiffTypeButton : NHGameObject
{
    public UIButton uiButton;
    public UISprite backgroundSprite;

    public bool isLock = false;

    void Start()
    {

    }

    void Update()
    {

    }

    public void SetActive(bool isActive)
    {
        if (isActive)
        {
            // Replace removes every _off in the name, not just a trailing one. A name without it
            // is left as it is.
            this.backgroundSprite.spriteName = this.backgroundSprite.spriteName.Replace("_off", string.Empty);
        }
        else
        {
            // The Contains check keeps the suffix from stacking: btn_off stays btn_off rather than
            // becoming btn_off_off.
            if (this.backgroundSprite.spriteName.Contains("_off") == false)
            {
                this.backgroundSprite.spriteName = backgroundSprite.spriteName + "_off";
            }

            this.isLock = true;
        }
    }

    public void SetSelect(bool isSelect)
    {
        if (isSelect)
        {
            if (this.backgroundSprite.spriteName.Contains("_off"))
            {
                this.backgroundSprite.spriteName = this.backgroundSprite.spriteName.Replace("_off", string.Empty);
            }
            this.uiButton.LockBackgroundSprite(this.backgroundSprite.spriteName);
            Debug.Log(gameObject.name + " 選択 : " + this.backgroundSprite.spriteName);
        }
        else
        {
            if (this.backgroundSprite.spriteName.Contains("_off") == false)
            {
                this.backgroundSprite.spriteName = backgroundSprite.spriteName + "_off";
            }
            this.uiButton.LockBackgroundSprite(this.backgroundSprite.spriteName);
            Debug.Log(gameObject.name + " 非選択 : " + this.backgroundSprite.spriteName);
        }
    }
}
