/*
 * Map marker that shows the reward frame for a normal node or hides it for a boss node, then shows
 * at most one direction arrow.
 */
using UnityEngine;
using NorveRio;
public class RewardEntity : NHGameObject {
	public GameObject rewardFrameSprite;

	public GameObject arrowSpriteLeft;
	public GameObject arrowSpriteRight;
	public GameObject arrowSpriteUp;
	public GameObject arrowSpriteDown;


	/// <summary>
	/// Sets the reward.
	/// </summary>
	/// <param name="isGet">If set to <c>true</c> is get.</param>
	/// <param name="arrow_type">Arrow_type.</param>
	public void SetReward(bool isGet, int arrow_type) {

		rewardFrameSprite.SetActive (true);
		SetArrow (arrow_type);
	}

	public void SetBoss(int arrow_type) {
		
		rewardFrameSprite.SetActive (false);
		SetArrow (arrow_type);
	}

	/// <summary>
	/// 矢印の設定
	/// </summary>
	/// <param name="arrow_type">Arrow_type.</param>
	public void SetArrow(int arrow_type) {
		// Clearing every arrow first means a repeated call never leaves two arrows visible.
		arrowSpriteLeft.SetActive (false);
		arrowSpriteRight.SetActive (false);
		arrowSpriteUp.SetActive (false);
		arrowSpriteDown.SetActive (false);

		// 1 is right, 2 left, 3 down and 4 up; any other value leaves all four arrows hidden.
		switch (arrow_type) {
		case 1:
			arrowSpriteRight.SetActive(true);
			break;
		case 2:
			arrowSpriteLeft.SetActive(true);
			break;
		case 3:
			arrowSpriteDown.SetActive(true);
			break;
		case 4:
			arrowSpriteUp.SetActive(true);
			break;
		}
	}
}
