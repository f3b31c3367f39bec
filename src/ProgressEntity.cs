/*
 * Shows now out of total as a fill fraction and a truncated percent, so 2 of 3 gives fill 0.667
 * and "66%".
 */
using UnityEngine;

using NorveRio;

public class ProgressEntity : NHGameObject {
	public UISprite progressSprite;
	public UILabel perLabel;

	////////////////////////////
	public void SetData(int now, int total) {
		float per;

		if (now == 0) {
			per = 0;
		}
		else {
			per = (float)now/total;
		}

		progressSprite.fillAmount = per;
		perLabel.text = ((int)(per*100)) + "%";
	}
}
