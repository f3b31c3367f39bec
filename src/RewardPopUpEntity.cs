/*
 * Builds a reward pop-up from a Reward. By type, it toggles the reward picture and the difficulty
 * sprite, loads character or pet art, and picks localized title and detail sprite names. It then
 * sizes both message sprites to their images and plays the unit-get sound.
 */
using UnityEngine;

using NorveRio;

public class RewardPopUpEntity : NHGameObject {
	public UIButton okButton;
	public UI2DSprite getReward2DSprite;
	
	public UISprite getDiffsprite;
	public UISprite getMessTitleSprite;
	public UISprite getMessDetailSprite;

	//////////////////////
	public void Init(Reward reward) {

		string name = string.Empty;
		switch(reward.reward_type) {
			case Reward.RewardType.CHARA: 
				getDiffsprite.enabled = false;
				getReward2DSprite.enabled = true;
				name = "chara_" + reward.reward_id.ToString("D4");
				getReward2DSprite.sprite2D = ResourcesLoader.Load2DSprite(name, "mini_chara", getReward2DSprite.width, getReward2DSprite.height);
				getReward2DSprite.MakePixelPerfect();

				getMessTitleSprite.spriteName = Localization.Get("get_mess_chara_present");
				// The detail sprite name pads the id to four digits, so id 5 becomes
				// "get_mess_chara_0005".
				getMessDetailSprite.spriteName = "get_mess_chara_" + reward.reward_id.ToString("D4");
				break;
			case Reward.RewardType.PET: 
				getDiffsprite.enabled = false;
				getReward2DSprite.enabled = true;
				MPet mPet = DataManager.Instance.GetMPet(reward.reward_id);
				// The pet image comes from its master record's prefab number, not from the reward
				// id.
				name =  "enemy_" + mPet.prefab.ToString("D4");
				getReward2DSprite.sprite2D = ResourcesLoader.Load2DSprite(name, "mini_chara", getReward2DSprite.width, getReward2DSprite.height);
				getReward2DSprite.MakePixelPerfect();

				getMessTitleSprite.spriteName = Localization.Get("get_mess_chara_present");
				getMessDetailSprite.spriteName = "get_mess_pet_" + reward.reward_id.ToString("D4");

				break;
			case Reward.RewardType.QUEST: 
				getDiffsprite.enabled = true;
				getReward2DSprite.enabled = false;

				getMessTitleSprite.spriteName = Localization.Get("get_mess_clear_bonus");
				// Only ids 2 and 3 set a detail sprite and a difficulty sprite; any other id keeps
				// the sprite names that were set before.
				if(reward.reward_id == 2) {
					getMessDetailSprite.spriteName = Localization.Get("get_mess_diff_normal");
					getDiffsprite.spriteName = "NORMAL";
				}
				else if(reward.reward_id == 3) {
					getMessDetailSprite.spriteName = Localization.Get("get_mess_diff_hard");
					getDiffsprite.spriteName = "HARD";
				}

				break;
			// ITEM hides both images and leaves the message sprite names unchanged.
			case Reward.RewardType.ITEM: 
				getDiffsprite.enabled = false;
				getReward2DSprite.enabled = false;
				break;
		}

		getMessTitleSprite.MakePixelPerfect();
		getMessDetailSprite.MakePixelPerfect();

		SoundManager.Instance.PlaySE(SoundDefine.SE_UNIT_GET);
	}

	//////////////////////////////////
	void Update () {
	
	}

}
