/*
 * Stage map button that keeps its quest, places itself at the quest's x and y with z of -2, and
 * shows a cleared or greyed look.
 */
using NorveRio;
using UnityEngine;

public class StageButton : NHGameObject
{
	public UIButton uiButton;
	public GameObject backNotClear2DSprite;
	public UILabel text_label;
	public PQuest pQuest;

	public void SetStage(PQuest pQuest, bool isClear){
		this.pQuest = pQuest;
		if (isClear) {
			// The not-cleared backing is only hidden here, and nothing shows it again when isClear
			// is false.
			backNotClear2DSprite.SetActive (false);
		} else {
		}
		SetPosition (this.gameObject, pQuest.x_pos, pQuest.y_pos, -2);
	}

	public void SetFinger(bool isActive) {
	}

	public void SetNotSelect(PQuest pQuest) {
		this.pQuest = pQuest;
		backNotClear2DSprite.GetComponent<SpriteRenderer>().color = Color.gray;
		SetPosition (this.gameObject, pQuest.x_pos, pQuest.y_pos, -2);
	}

	public void SetText(string str)
	{
		if ( text_label != null ) {
			text_label.text = str;
		}
	}

}
