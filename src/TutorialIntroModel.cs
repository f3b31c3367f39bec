using UnityEngine;
using NorveRio;

/// <summary>
/// TutorialIntro用ModelClass: the pictures of the opening (intro1), then the talk (intro2), then the
/// tutorial battle.
/// </summary>
public class TutorialIntroModel : NHGameObject
{
	// 導入の絵の枚数と会話の数
	public int pageMax = 3;
	const int TALK_MAX = 17;

	public GameObject intro1Obj;
	public UI2DSprite intro1Sprite;
	public GameObject intro2Obj;
	public TutorialTalkEntity talkentity;

	int now_step = 0;

	public void Init ()
	{
		intro2Obj.SetActive(false);
		intro1Obj.SetActive(true);
		ShowPage();
	}

	/// <summary>
	/// Steps below pageMax are pictures, the next TALK_MAX steps are talk lines; the step after the
	/// last line moves to the tutorial battle.
	/// </summary>
	public void NextStep ()
	{
		now_step++;
		if (now_step < pageMax) {
			ShowPage();
		} else if (now_step < pageMax + TALK_MAX) {
			intro1Obj.SetActive(false);
			intro2Obj.SetActive(true);
			talkentity.ShowTalk();
		} else {
			NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_TUTORIAL_BATTLE);
		}
	}

	// 導入の絵を読み込む(1から)
	private void ShowPage ()
	{
		intro1Sprite.sprite2D = ResourcesLoader.Load2DSprite(Define.RESOURCE_TUTORIAL_INTRO_DIR_NAME, (now_step + 1).ToString(), intro1Sprite.width, intro1Sprite.height);
	}
}
