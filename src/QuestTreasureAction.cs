/*
 * Shows the weekly treasure quest picker. Start loads the quest data into the model, sets the
 * background and enables each difficulty button (1, 2, 3) by the model's check with its AP cost as
 * the label. Picking a difficulty stores that quest's id and quest record in DataManager, sends an
 * analytics view for the week, and loads the quest scene's edit view.
 */
using UnityEngine;

public class QuestTreasureAction : RootAction
{
	private QuestTreasureModel mModel;

	public UI2DSprite bg2DSprite;
	public UIButton backButton;
	public UIButton easyButton;
	public UIButton normalButton;
	public UIButton hardButton;

	public UILabel apEasyLabel;
	public UILabel apNormalLabel;
	public UILabel apHardLabel;

	public APEntity apEntity;
	public BPEntity bpEntity;
	public EXPEntity expEntity;
	public TreasureQuestListEntity treasureQuestListEntity;

	private void Start()
	{
		mModel = GetComponent<QuestTreasureModel>();
		mModel.UpdateQuestData();

		SoundManager.Instance.PlayBGM(SoundDefine.BGM_MAP);

		bg2DSprite.sprite2D = mModel.GetBgSprite2D(bg2DSprite);

		backButton.onClickListener += ((GameObject obj) =>
		{
			OnClickBackButton();
		});

		easyButton.onClickListener += ((GameObject obj) =>
		{
			OnClickEasyButton();
		});

		normalButton.onClickListener += ((GameObject obj) =>
		{
			OnClickNormalButton();
		});

		hardButton.onClickListener += ((GameObject obj) =>
		{
			OnClickHardButton();
		});

		// A difficulty button is disabled when the model says that difficulty cannot be tried.
		easyButton.isEnabled = mModel.isTryQuestByDiffNum(1);
		normalButton.isEnabled = mModel.isTryQuestByDiffNum(2);
		hardButton.isEnabled = mModel.isTryQuestByDiffNum(3);

		apEasyLabel.text = mModel.GetUseApByDuffNum(1);
		apNormalLabel.text = mModel.GetUseApByDuffNum(2);
		apHardLabel.text = mModel.GetUseApByDuffNum(3);

		apEntity.SetParam();
		bpEntity.SetParam();
		expEntity.SetParam();
		treasureQuestListEntity.SetWeekNum(TimeUtil.GetWeekNum());

		apEntity.addButton.onClickListener += ((GameObject obj) => {
			SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
			ShowNoAPPopUp(true);
		});

		bpEntity.addButton.onClickListener += ((GameObject obj) => {
			SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
			ShowNoBPPopUp(true);
		});

		// Fades the screen in only while a fade is active.
		if (NHSingletonMonoBehaviour<SceneManager>.Instance.fadeOutDirection.IsFade())
		{
			NHSingletonMonoBehaviour<SceneManager>.Instance.fadeOutDirection.FadeOut(0.5f);
		}
	}

	private void Update()
	{
		if (CheckInputEscape())
		{
			OnClickBackButton();
		}
	}

	private void OnClickBackButton()
	{
		SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);

		// When the previous scene is not the quest scene, BGM stops and that scene's top view
		// loads after a 0.3 s fade and a 0.5 s wait. Otherwise PrevScene is used.
		if (NHSingletonMonoBehaviour<SceneManager>.Instance.mScene.PrevScene.scene != Define.SCENE_QUEST)
		{
			SoundManager.Instance.StopBGM(true, Define.BGMFade);
			NHSingletonMonoBehaviour<SceneManager>.Instance.fadeOutDirection.FadeIn(0.3f, true);
			NHSingletonMonoBehaviour<SceneManager>.Instance.isSceneLoad = true;
			NHSingletonMonoBehaviour<SceneManager>.Instance.GoToSceneWait(0.5f, NHSingletonMonoBehaviour<SceneManager>.Instance.mScene.PrevScene.scene, "top", string.Empty);
		}
		else
		{
			NHSingletonMonoBehaviour<SceneManager>.Instance.PrevScene();
		}
	}

	private void SendQuest()
	{
		// Uses the same week folding as the edit screen: week 4 becomes 1. Only values 0 to 3 send
		// a view, and any other value sends nothing.
		int weekNum = (TimeUtil.GetWeekNum() <= 3) ? TimeUtil.GetWeekNum() : (TimeUtil.GetWeekNum() - 3);

		switch (weekNum)
		{

		case 0:
			GetZENNEMEX.GetGAna.SendAnalysisAppView("QUEST_RAINBOW");
			break;
		case 1:
			GetZENNEMEX.GetGAna.SendAnalysisAppView("QUEST_SUN");
			break;
		case 2:
			GetZENNEMEX.GetGAna.SendAnalysisAppView("QUEST_STAR");
			break;
		case 3:
			GetZENNEMEX.GetGAna.SendAnalysisAppView("QUEST_MOON");
			break;
		}
	}

	private void OnClickEasyButton()
	{
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		// Normal and hard mirror this with difficulty 2 and 3. In both branches the quest scene
		// loads; the view is edit2 when SCENE_QUEST is quest2 and edit otherwise.
		NHSingletonMonoBehaviour<DataManager>.Instance.now_treasure_quest_id = mModel.GetMQuestDataByDiffNum(1).id;
		NHSingletonMonoBehaviour<DataManager>.Instance.nowPQuest = mModel.GetPQuest(NHSingletonMonoBehaviour<DataManager>.Instance.now_treasure_quest_id);
		SendQuest();
		if (Define.SCENE_QUEST == "quest2")
		{
			NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_QUEST, "edit2", string.Empty);
		}
		else
		{
			NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_QUEST, "edit", string.Empty);
		}
	}

	private void OnClickNormalButton()
	{
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		NHSingletonMonoBehaviour<DataManager>.Instance.now_treasure_quest_id = mModel.GetMQuestDataByDiffNum(2).id;
		NHSingletonMonoBehaviour<DataManager>.Instance.nowPQuest = mModel.GetPQuest(NHSingletonMonoBehaviour<DataManager>.Instance.now_treasure_quest_id);
		SendQuest();
		if (Define.SCENE_QUEST == "quest2")
		{
			NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_QUEST, "edit2", string.Empty);
		}
		else
		{
			NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_QUEST, "edit", string.Empty);
		}
	}

	private void OnClickHardButton()
	{
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		NHSingletonMonoBehaviour<DataManager>.Instance.now_treasure_quest_id = mModel.GetMQuestDataByDiffNum(3).id;
		NHSingletonMonoBehaviour<DataManager>.Instance.nowPQuest = mModel.GetPQuest(NHSingletonMonoBehaviour<DataManager>.Instance.now_treasure_quest_id);
		SendQuest();
		if (Define.SCENE_QUEST == "quest2")
		{
			NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_QUEST, "edit2", string.Empty);
		}
		else
		{
			NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_QUEST, "edit", string.Empty);
		}
	}

	/// <summary>
	/// Redraws this screen's AP widget.
	/// </summary>
	public override void EndAPHeal()
	{
		apEntity.SetParam();
	}

	/// <summary>
	/// Redraws this screen's BP widget.
	/// </summary>
	public override void EndBPHeal()
	{
		bpEntity.SetParam();
	}
}
