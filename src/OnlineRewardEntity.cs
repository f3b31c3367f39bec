using UnityEngine;

public class OnlineRewardEntity : NorveRio.NHGameObject
{
	public UISprite getMarkSprite;
	public UILabel normaVLabel;
	public UILabel rewardVLabel;
	
	/// <summary>
	/// present must not be null, because its count is read without a check.
	/// </summary>
	public void SetReward (MRewardPresent present, TReward tReward)
	{
		rewardVLabel.text = DataManager.Instance.GetRewardItemName (present, false);
		
		// The "#,0" format adds thousands separators, so 12000 shows "12,000".
		normaVLabel.text = Define.REWARD_MESS_ONLINE + present.count.ToString ("#,0");
		
		// Marked as cleared when the player's recorded count is greater than or equal to the
		// threshold; an equal count shows cleared.
		if (tReward != null && present.count <= tReward.count) {
			getMarkSprite.spriteName = Localization.Get ("button_clear");
		} else {
			getMarkSprite.spriteName = Localization.Get ("button_notclear");
		}
	}
}
