/*
 * Pairs a reward category with an id; RewardPopUpEntity reads both to choose its sprites and
 * messages.
 */
using UnityEngine;

public class Reward{
	public enum RewardType{
		CHARA = 0,
		PET = 1,
		QUEST = 2,
		ITEM = 3,
	}

	public RewardType reward_type;
	public int reward_id;

	public Reward(RewardType type, int reward_id) {
		reward_type = type;
		this.reward_id = reward_id;
	}
}
