/*
 * Fills a pause pop-up with the current quest's stage banner, difficulty text and area name, then
 * initializes its damage-button and sound-slider children. Each frame it maps the Escape (back)
 * key onto the resume button, unless a pop-up, a load, a scene change or a quest result is in
 * progress.
 */
using UnityEngine;

using NorveRio;

public class PausePopUpEntity : NHGameObject {

	public UIButton retireButton;
	public UIButton resumeButton;
	public OnDamageButton isOnDamegaButton;

	public UI2DSprite stageName2DSprite;
	public UILabel diffTypeLabel;
	public UILabel areaNameLabel;

	public SoundSlideBar soundSlideBar;

	///////////////////////////////
	public void Init(PQuest pQuest) {

		string spriteName = string.Empty;
		
		MStage m_stage = DataManager.Instance.GetMStage(pQuest.m_stage_id);
		// Stages of kind 4 always use the "_1" banner; other stages append diff_type, so stage 12
		// on difficulty 3 gives "bg_12_3".
		if(m_stage.kind == 4) {
			spriteName = "bg_" + pQuest.m_stage_id + "_1";
		}
		else {
			spriteName = "bg_" + pQuest.m_stage_id + "_" + pQuest.diff_type;
		}
		stageName2DSprite.sprite2D = ResourcesLoader.Load2DSprite(spriteName, Localization.Get("title"), stageName2DSprite.width, stageName2DSprite.height);

		// A diff_type outside 1 to 3 leaves the label's previous text unchanged.
		switch(pQuest.diff_type) {
			case 1: diffTypeLabel.text = "Easy"; break;
			case 2: diffTypeLabel.text = "Normal"; break;
			case 3: diffTypeLabel.text = "Hard"; break;
		}

		if(pQuest.area_num > 0) {
			areaNameLabel.text = Define.STR_QUEST_AREA_NAME + pQuest.area_num;
		}
		else {
			areaNameLabel.text = string.Empty;
		}

		isOnDamegaButton.Init();
		soundSlideBar.Init();
	}

	/////////////////////////////////////////////
	private void Update() {
		// back key
		if(DataManager.Instance.isPopup) {
			return;
		}
		
		if(DataManager.Instance.isLoading) {
			return;
		}
		
		if(SceneManager.Instance.isSceneLoad) {
			return;
		}	

		if(DataManager.Instance.questResult != null) {
			return;
		}

		if(Input.GetKeyDown(KeyCode.Escape)) {
			if(resumeButton.gameObject.GetActive() && resumeButton.IsButtonEvent()) {
				resumeButton.Click();
			}
		}
	}
}
