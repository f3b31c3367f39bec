/*
 * Runs the gacha draw presentation for one reward. Init looks up the drawn character and its
 * rarity and plays the opening animation, then a white-out, and then ShowCircle plays one circle
 * animation per rarity step, with each circle handing over to the next at frame 40. The last
 * circle starts ShowGetChara, which shows the rarity effect and the character card. When the card
 * ends, ShowRewardPopup pauses for up to 2.5 s, opens the reward popup, and after its OK shows
 * okButton and sets isEnd. Skip or Escape jumps ahead to the card, or cuts that pause short once
 * the card is showing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using NorveRio;

public class GachaDirection : NHGameObject {

    public AfterEffectAnimation gacha_scene1_liliy;
    public AfterEffectAnimation gacha_scene2_liliy;
    public List<AfterEffectAnimation> gacha_circles;
    public AfterEffectAnimation gacha_chara;
    public List<AfterEffectAnimation> gacha_rares;
    public AfterEffectAnimation white_out;

    private MChara mChara;
    private GetReward reward;

    /// <summary>
    /// Index of the circle now playing. The frame-40 callback advances it, not the loop in
    /// ShowCircle.
    /// </summary>
    private int now_step;
    public UIButton okButton;
    public UIButton skipButton;

    public GameObject getRewardPopUp;
    private bool isPopUp = false;

    /// <summary>
    /// Set by the first skip. It halts the opening chain and ShowCircle, and it makes Update keep
    /// fading the BGM.
    /// </summary>
    private bool isSkip = false;
    /// <summary>
    /// Set once ShowGetChara runs, which guards it against a second call from the last circle and
    /// from a skip.
    /// </summary>
    private bool isShowPopup = false;
    /// <summary>
    /// Set by a skip during the card phase; ShowRewardPopup consumes it to end the pause early.
    /// </summary>
    private bool isskip_char = false;
    public bool isEnd = false;

    private int step_max = 1;

    public void Init(GetReward reward) {
        this.reward = reward;

        okButton.gameObject.SetActive(false);

        // m_rare_id both sets the number of circle steps and indexes gacha_rares, where rarity 1
        // uses element 0.
        mChara = NHSingletonMonoBehaviour<DataManager>.Instance.GetMChara(reward.item_id);
        step_max = GetStep(mChara.m_rare_id);

        gacha_scene1_liliy.gameObject.SetActive(true);
        gacha_scene1_liliy.OnAnimationComplete = () => {
            // A skip during the opening has already jumped ahead, so the white-out chain must not
            // start.
            if (isSkip)
            {
                return;
            }

            white_out.gameObject.SetActive(true);
            white_out.OnAnimationComplete = () => {
                gacha_scene1_liliy.gameObject.SetActive(false);
                white_out.gameObject.SetActive(false);

                StartCoroutine(ShowCircle());
            };
            white_out.GoToAndPlay(0);
        };
        gacha_scene1_liliy.GoToAndPlay(0);

        skipButton.onClickListener += delegate (GameObject obj) {
            OnClickSkipButton();
        };

        BGMUtil.PlayBGMForContent(SoundDefine.BGM_GACHA_DERECTION);
    }

    private IEnumerator ShowCircle() {
        if (isSkip)
        {
            yield break;
        }
        SoundManager.Instance.PlaySE(SoundDefine.SE_GACHA_STEP);

        bool isMotion = false;
        // Each pass arms one circle, and the inner loop waits until the frame-40 callback clears
        // isMotion. With rarity 3, step_max is 3 and circles 0, 1 and 2 play in turn. At the last
        // circle's frame 40, now_step becomes 3, and the inner check exits the coroutine.
        while (now_step < step_max) {
            while (isMotion) {
                if (isSkip || now_step == step_max)
                {
                    yield break;
                }
                yield return null;
            }

            // Hides the previous circle before the next one appears.
            if (now_step != 0) {
                gacha_circles[now_step - 1].gameObject.SetActive(false);
            }

            gacha_circles[now_step].gameObject.SetActive(true);
            gacha_circles[now_step].OnEnterFrame = (flame) => {
                // Frame 34 of every circle plays a white-out flash.
                if (flame == 34) {
                    white_out.gameObject.SetActive(true);
                    white_out.OnAnimationComplete = () => {
                        white_out.gameObject.SetActive(false);
                    };
                    white_out.GoToAndPlay(0);
                }
                if (flame == 40) {
                    if (now_step == step_max - 1) {         // 最後のステップ
                        // The last circle repeats from frame 41 each time it completes.
                        gacha_circles[step_max - 1].OnAnimationComplete = () => {
                            gacha_circles[step_max - 1].GoToAndPlay(41);
                        };
                        SoundManager.Instance.StopBGM(true, Define.BGMFade);
                        ShowGetChara();
                    }
                    else {
                        if (!isSkip)
                        {
                            SoundManager.Instance.PlaySE(SoundDefine.SE_GACHA_STEP);
                        }
                        // Releases the wait in ShowCircle so that the next circle is armed.
                        isMotion = false;
                    }
                    // Incremented on both branches, after the last-step check has read it.
                    now_step++;
                }
            };
            gacha_circles[now_step].GoToAndPlay(0);
            isMotion = true;
        }
    }

    private void ShowGetChara() {

        if(isShowPopup) {
            return;
        }

        isShowPopup = true;

        // Rarity 1 selects gacha_rares[0], so the list needs one entry per rarity that can occur.
        gacha_rares[mChara.m_rare_id - 1].gameObject.SetActive(true);
        gacha_rares[mChara.m_rare_id - 1].GoToAndPlay(0);

        gacha_scene2_liliy.gameObject.SetActive(true);
        gacha_scene2_liliy.OnAnimationComplete = () => {
            gacha_scene2_liliy.GoToAndPlay(30);
        };
        gacha_scene2_liliy.GoToAndPlay(0);

        // 貼り付けるスプライト
        string SpriteName = "chara_" + mChara.id.ToString("D4");
        string atlasName = "detail";
        int width = 460;
        int height = 550;
        // The sprite name is zero-padded, so id 42 gives chara_0042, and it is loaded at 460 by
        // 550 from the detail atlas.
        Sprite cardMimage = ResourcesLoader.Load2DSpriteTopLeft(SpriteName, atlasName, width, height);

        foreach (Transform footage in gacha_chara.spritesHolder.transform) {
            AESpriteFootage footage_sprite = footage.GetComponent<AESpriteFootage>();
            // Only footage named exactly "detail.png (Footage)" receives the card sprite.
            if (footage.name == "detail.png (Footage)") {
                footage_sprite.SetSprite(cardMimage);
            }
        }
        gacha_chara.gameObject.SetActive(true);

        gacha_chara.OnEnterFrame = (frame) => {
            // On the card's first frame the BGM stops and the result sound for rarity 1 to 4
            // plays; any other rarity plays no result sound.
            if (frame == 0) {

                SoundManager.Instance.StopBGM(false, 20f);

                switch (mChara.m_rare_id) {
                    case 1:
                        SoundManager.Instance.PlaySE(SoundDefine.SE_GACHA_RESULT1);
                        break;
                    case 2:
                        SoundManager.Instance.PlaySE(SoundDefine.SE_GACHA_RESULT2);
                        break;
                    case 3:
                        SoundManager.Instance.PlaySE(SoundDefine.SE_GACHA_RESULT3);
                        break;
                    case 4:
                        SoundManager.Instance.PlaySE(SoundDefine.SE_GACHA_RESULT4);
                        break;
                }
            }
        };

        gacha_chara.OnAnimationComplete = () => {
            // Clears any skip pressed while the card played and re-enables the skip button, which
            // from now on only shortens the popup pause.
            isskip_char = false;
            skipButton.isEnabled = true;
            StartCoroutine(ShowRewardPopup());
        };

        gacha_chara.GoToAndPlay(0);
    }

    private IEnumerator ShowRewardPopup() {
        // Uses realtimeSinceStartup, so Time.timeScale does not stretch or shrink the 2.5 s pause.
        float pauseFinishTime = Time.realtimeSinceStartup + 2.5f;
        while( Time.realtimeSinceStartup < pauseFinishTime ) {
            // A skip during the pause ends it early and consumes the flag.
            if(isskip_char) {
                isskip_char = false;
                break;
            }
            yield return 0;
        }


        GetRewardPopUpEntity entity = null;
        entity = CreateRewardPopup();
        entity.Init(reward);
        SoundManager.Instance.PlaySE(SoundDefine.SE_UNIT_GET);
        // The popup's OK handler clears isPopUp.
        while (isPopUp) {
            yield return null;
        }
        okButton.gameObject.SetActive(true);

        isEnd = true;

    }

    private GetRewardPopUpEntity CreateRewardPopup()
    {
        GameObject popup = CreateGameObject(getRewardPopUp, this.gameObject);
        GetRewardPopUpEntity entity = popup.GetComponent<GetRewardPopUpEntity>();

        entity.okButton.onClickListener += delegate (GameObject obj) {

            SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);

            Destroy(popup);
            isPopUp = false;
        };

        isPopUp = true;

        return entity;
    }

    /// <summary>
    /// Rarities 1 to 4 give that many circle steps, and any other value falls back to 1.
    /// </summary>
    private int GetStep(int m_rare_id) {
        int i = 1;
        switch (m_rare_id) {
            case 1:
                i = 1;
                break;
            case 2:
                i = 2;
                break;
            case 3:
                i = 3;
                break;
            case 4:
                i = 4;
                break;
        }
        return i;
    }

    private void OnClickSkipButton()
    {
        isSkip = true;

        // Once the card is up, a skip only cuts the popup pause. Before that, it tears down the
        // opening and all circles and shows the card at once.
        if (isShowPopup)
        {
            isskip_char = true;
        } else {
            gacha_scene1_liliy.gameObject.SetActive(false);
            white_out.gameObject.SetActive(false);
            foreach (AfterEffectAnimation circle in gacha_circles)
            {
                circle.gameObject.SetActive(false);
            }

            // The last circle is step_max - 1, so rarity 4 uses gacha_circles[3].
            gacha_circles[step_max - 1].gameObject.SetActive(true);
            gacha_circles[step_max - 1].GoToAndPlay(41);
            gacha_circles[step_max - 1].OnAnimationComplete = () =>
            {
                gacha_circles[step_max - 1].GoToAndPlay(41);
            };

            if (!isShowPopup)
            {
                SoundManager.Instance.StopBGM(true, Define.BGMFade);
                ShowGetChara();
            }
        }

        // Disabled after every skip, until the card's completion re-enables it.
        skipButton.isEnabled = false;
    }

    void Update()
    {
        // Escape acts as the skip button only while that button is enabled.
        if(skipButton.isEnabled && Input.GetKeyDown(KeyCode.Escape))
        {
            OnClickSkipButton();
        }

        if(isSkip)
        {
            // After a skip, any BGM found playing is faded out on every frame for the rest of this
            // object's life.
            if(SoundManager.Instance.IsPlayBGM())
            {
                SoundManager.Instance.StopBGM(true, Define.BGMFade);
            }
        }
    }
}
