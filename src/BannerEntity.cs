/*
 * Shows a banner image and, on click, sends the player to the scene, parts and parameter stored in
 * its MBanner. The image is picked by banner id.
 */
using NorveRio;
using System;
using UnityEngine;

public class BannerEntity : NHGameObject
{
  #region parts
  public UIButton button;
  public UI2DSprite banerImg2DSprite;
  #endregion

  private MBanner mBanner;
	//-------------------------------------------------
	// Initialize
	//-------------------------------------------------
	public BannerEntity()
	{
	}

  public void Init(MBanner mBanner){
    this.mBanner = mBanner;
    var spriteName = "banner_" + mBanner.id.ToString("D4");
    var resName = "banner";
    // Only banner id 2 takes a weekday suffix. DayOfWeek runs from 0 (Sunday) to 6, and values
    // above 3 drop by 3, so Thursday (4) loads resource "banner_1" and the suffix stays within 0
    // to 3.
    if (mBanner.id == 2)
    {
        DateTime now = System.DateTime.Now;
        int nowWeek = (int)now.DayOfWeek;
        if(nowWeek > 3)
        {
            nowWeek -= 3;
        }
        resName = resName + "_" + nowWeek;
    }
    var w = banerImg2DSprite.width;
    var h = banerImg2DSprite.height;
    banerImg2DSprite.sprite2D = ResourcesLoader.Load2DSprite(spriteName, resName, w, h);
    // Each Init call adds another handler. Gacha and quest targets fade out over 0.3 s and load
    // after 0.5 s, and quest targets also fade out the BGM first. Any other scene loads at once
    // without waiting. isSceneLoad is set in every branch.
    button.onClickListener += (GameObject obj) => {
      SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
      if (mBanner.scene == Define.SCENE_GACHA) {
        NHSingletonMonoBehaviour<SceneManager>.Instance.fadeOutDirection.FadeIn(0.3f, true);
        NHSingletonMonoBehaviour<SceneManager>.Instance.isSceneLoad = true;
        NHSingletonMonoBehaviour<SceneManager>.Instance.GoToSceneWait(0.5f, mBanner.scene, mBanner.parts, mBanner.param);
      }else if(mBanner.scene == Define.SCENE_QUEST) {
        SoundManager.Instance.StopBGM(true, Define.BGMFade);
        NHSingletonMonoBehaviour<SceneManager>.Instance.fadeOutDirection.FadeIn(0.3f, true);
        NHSingletonMonoBehaviour<SceneManager>.Instance.isSceneLoad = true;
        NHSingletonMonoBehaviour<SceneManager>.Instance.GoToSceneWait(0.5f, mBanner.scene, mBanner.parts, mBanner.param);
      } else {
        NHSingletonMonoBehaviour<SceneManager>.Instance.isSceneLoad = true;
        NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(mBanner.scene, mBanner.parts, mBanner.param, false);
      }
    };
  }
}
