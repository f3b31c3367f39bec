/*
 * Runs a step-by-step tutorial overlay with a guide character. Init spawns the Spine character,
 * wires three buttons to one handler and hides the panel. Show(n) sets the message for step n,
 * picks a highlight mask and enables only the button that step expects. Each press reports the
 * current step through nextListener, and the caller decides what follows. On the last message step
 * the panel also hides itself. Init must run before Show, because the button hooks are added
 * there.
 */
using UnityEngine;
using System.Collections.Generic;
using NorveRio;

public class TutorialLilyEntity : NHGameObject
{
    /// <summary>
    /// These are indices into maskSprites, so the list needs at least seven sprites in this order.
    /// </summary>
    const int BMASK_ALL = 0;
    const int BMASK_CHARA = 1;
    const int BMASK_SP_BUTTON = 2;
    const int BMASK_SP_COST = 3;
    const int BMASK_SP_NUM = 4;
    const int BMASK_HP_BAR = 5;
    const int BMASK_SP_ARROW = 6;

    public GameObject charaSpineEntity;
    public GameObject lilyPoint;
    GameObject lily;
    public GameObject tutorialObj;
    public List<Sprite> maskSprites = new List<Sprite>();
    public UI2DSprite bMask2DSprite;
    public UILabel messLabel;
    public UIButton spButton;
    public UIButton charaButton;
    public UIButton tapButton;

    public int now_tutorial_no = 0;

    public delegate void NextListener(int tutorial_no);
    public NextListener nextListener;

    public SkeletonAnimation mSkeletonAnimation;

    public string user_name;

    public void Init()
    {
        this.lily = CreateGameObject(this.charaSpineEntity, this.lilyPoint);
        this.lily.layer = (int)Define.Layer.Default;
        CharaSpineEntity charaSpineEntity = this.lily.GetComponent<CharaSpineEntity>();
        // 19 formatted with D4 gives chara_0019.
        string spineName = "chara_" + 19.ToString("D4");
        charaSpineEntity.CreateSpineGameObject(spineName, 0.45f, "1_normal", Define.MOTIONS[0]);
        charaSpineEntity.mSkeletonAnimation.ignoreTimeScale = true;
        charaSpineEntity.mSkeletonAnimation.lastInterval = Time.realtimeSinceStartup;
        charaSpineEntity.mSkeletonAnimation.loop = true;
        charaSpineEntity.mSkeletonAnimation.Reset();

        this.spButton.onClickListener += delegate (GameObject obj)
        {
            this.OnClickNextButton();
        };

        this.charaButton.onClickListener += delegate (GameObject obj)
        {
            this.OnClickNextButton();
        };

        this.tapButton.onClickListener += delegate (GameObject obj)
        {
            this.OnClickNextButton();
        };

        gameObject.SetActive(false);
    }

    public void Show(int tutorial_no)
    {
        now_tutorial_no = tutorial_no;
        // All three buttons start disabled. Each case of SetBMaskSprite then enables exactly one,
        // so a step advances only through its own button.
        this.spButton.isEnabled = false;
        this.charaButton.isEnabled = false;
        this.tapButton.isEnabled = false;
        SetEvent(tutorial_no);
    }

    void Update()
    {

    }

    void OnClickNextButton()
    {
        // The last step is the final index of the message array. Only there is the panel hidden,
        // and no send sound plays.
        if (this.now_tutorial_no == Define.TUTORIAL_LILY_MESS_ARRAY.Length - 1)
        {
            if (this.nextListener != null)
            {
                this.nextListener(this.now_tutorial_no);
            }

            gameObject.SetActive(false);
        }
        else
        {
            SoundManager.Instance.PlaySE(SoundDefine.SE_SEND);

            if (this.nextListener != null)
            {
                this.nextListener(this.now_tutorial_no);
            }
        }
    }

    void SetMessLabel(int index)
    {
        // index must be within the message array. Every #NAME# is replaced with the current
        // user_name.
        string mess = Define.TUTORIAL_LILY_MESS_ARRAY[index];
        if (mess.Contains("#NAME#"))
        {
            mess = mess.Replace("#NAME#", user_name);
        }
        this.messLabel.text = mess;
    }

    void SetBMaskSprite(int index)
    {
        // Steps 3 and 4 use the SP arrow mask with a tap. Step 5 waits for the SP button. Steps 6
        // to 10 show other masks but advance with a tap. Steps 11 and 14 wait for the character
        // button. Any other step shows the full mask with a tap.
        switch(index)
        {
            case 3:
                SetSprite(BMASK_SP_ARROW);
                this.tapButton.isEnabled = true;
                break;
            case 4:
                SetSprite(BMASK_SP_ARROW);
                this.tapButton.isEnabled = true;
                break;
            case 5:
                SetSprite(BMASK_SP_BUTTON);
                this.spButton.isEnabled = true;
                break;
            case 6:
                SetSprite(BMASK_SP_BUTTON);
                this.tapButton.isEnabled = true;
                break;
            case 7:
                SetSprite(BMASK_SP_COST);
                this.tapButton.isEnabled = true;
                break;
            case 8:
                SetSprite(BMASK_SP_NUM);
                this.tapButton.isEnabled = true;
                break;
            case 9:
                SetSprite(BMASK_HP_BAR);
                this.tapButton.isEnabled = true;
                break;
            case 10:
                SetSprite(BMASK_CHARA);
                this.tapButton.isEnabled = true;
                break;
            case 11:
                SetSprite(BMASK_CHARA);
                this.charaButton.isEnabled = true;
                break;
            case 14:
                SetSprite(BMASK_CHARA);
                this.charaButton.isEnabled = true;
                break;
            default:
                SetSprite(BMASK_ALL);
                this.tapButton.isEnabled = true;
                break;
        }
    }

    void SetSprite(int index)
    {
        // index is one of the BMASK constants.
        this.bMask2DSprite.sprite2D = maskSprites[index];
    }

    void SetEvent(int tutorial_no)
    {
        // Activating first lets a panel hidden by Init or by the last step appear again.
        gameObject.SetActive(true);
        SetMessLabel(tutorial_no);
        SetBMaskSprite(tutorial_no);
    }
}
