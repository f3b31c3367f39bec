/*
 * Fills the online top screen from DataManager with the player's score, the points left to the
 * next step, that step's reward name and character art, and the reward the score is heading for.
 * Init picks one reward as the goal, derives every label from that goal and the score, and
 * refreshes bpEntity last.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using NorveRio;

public class OnlineTopModel : NHGameObject
{
	public UILabel scoreVLabel;
	public UILabel rewardNextLabel;
	public UILabel rewardNameLabel;
	public UILabel rewardCharaLabel;
	public BPEntity bpEntity;
	public UI2DSprite MiniChar2DSprite;
	public UI2DSprite Chara2DSprite;
	public UISprite rareIconSprite;
	public UILabel CharNameLabel;


	public OnlineTopModel()
	{
	}

	public void Init()
	{
		TOnlineScoreLog log = NHSingletonMonoBehaviour<DataManager>.Instance.GetTOnlineScoreLog();
		
		// The "#,0" format groups thousands, so a score of 1234567 shows as "1,234,567".
		scoreVLabel.text = log.score.ToString("#,0");

		List<MRewardPresent> reward_list = NHSingletonMonoBehaviour<DataManager>.Instance.GetMRewardPresentList(Define.REWARD_TYPE_ONLINE);

		TReward get_reward = NHSingletonMonoBehaviour<DataManager>.Instance.GetTReward(Define.REWARD_TYPE_ONLINE);
		MRewardPresent MRewardPresent = null;
		int count = 0;
		// With no reward record, the first list entry is the goal. Otherwise the goal is the first
		// entry whose count is above the recorded count, and it stays null if there is none.
		if(get_reward == null){
			MRewardPresent = reward_list[0];
		}else{
			count = get_reward.count;

			for(int i = 0; i < reward_list.Count; ++i){
				if(reward_list[i].count > get_reward.count){
					MRewardPresent = reward_list[i];
					break;
				}
			}
		}

		// 次の目標まで
		int way = 0;
		if(MRewardPresent != null){
			// way is the goal count minus the score; for example, 5000 − 4200 gives 800. It stays
			// 0 when there is no goal.
			way = MRewardPresent.count - (int)log.score;
		}
		int nextPoint = 0;
		// When the goal is more than 300 away, or there is no goal and count is under 3000000, the
		// step is the rest of the current 300 block of count: count 1000 gives 300 − 100 = 200.
		// Within 300 of the goal, the exact remaining points are used.
		if(way > 300){
			nextPoint = 300 - count % 300;
		}else if(MRewardPresent != null && way <= 300){
			nextPoint = way;
		}else if(count < 3000000){
			nextPoint = 300 - count % 300;
		}else{
			nextPoint = 0;
		}

		if(nextPoint > 0){
			string next = Define.REWARD_ONLINE_TOP_LEFT;
			rewardNextLabel.text = next.Replace("#POINT#", nextPoint.ToString("#,0"));

			// 報酬ナンバーワンキャラ
			string name = Define.REWARD_ONLINE_TOP_LEFT_NAME;
			// Only the within-300 branch can make nextPoint equal way, since a block step is
			// always 1 to 300. That branch shows the goal's item name, and a block step shows
			// Define.ONLINE_DIA_REWARD_NUM instead.
			if(nextPoint == way){
				rewardNameLabel.text = name.Replace("#NAME#", NHSingletonMonoBehaviour<DataManager>.Instance.GetRewardItemName(MRewardPresent, false));
			}else{
				rewardNameLabel.text = name.Replace("#NAME#", Define.ONLINE_DIA_REWARD_NUM);
			}
			// The goal's item_id is used directly as a character id for art, rarity and name, and
			// the character parts are hidden when there is no goal left.
			if(MRewardPresent != null){
				int mCharaId = MRewardPresent.item_id;
				TChara tchara = new TChara(mCharaId);
				PChara pchara = new PChara(tchara);

				// miniChara
				string miniCharaResId = "chara_" + mCharaId.ToString ("D4");
				// The id is padded to four digits, so 12 becomes "chara_0012". The same id loads
				// both the mini art and the detail art, each at its widget's size.
				Sprite spr = ResourcesLoader.Load2DSprite (miniCharaResId, "mini_chara", MiniChar2DSprite.width, MiniChar2DSprite.height);
				MiniChar2DSprite.sprite2D = spr;
				MiniChar2DSprite.MakePixelPerfect ();

				// chara
				string charaResId = "chara_" + mCharaId.ToString ("D4");
				Sprite spr2 = ResourcesLoader.Load2DSprite (charaResId, "detail", Chara2DSprite.width, Chara2DSprite.height);
				Chara2DSprite.sprite2D = spr2;
				Chara2DSprite.MakePixelPerfect ();
				Chara2DSprite.gameObject.transform.localScale = new Vector3(0.5f,0.5f, 1.0f);

				// rare
				rareIconSprite.spriteName = "unit_rare_" + pchara.m_rare_id;
				rareIconSprite.MakePixelPerfect ();
				rareIconSprite.gameObject.transform.localScale = new Vector3(0.75f, 0.75f, 1.0f);

				// name
				CharNameLabel.text = pchara.strFullName;
			}else{
				MiniChar2DSprite.enabled = false;
				Chara2DSprite.enabled = false;
				rareIconSprite.enabled = false;
				CharNameLabel.text = string.Empty;
			}
		}else{
			rewardNextLabel.text = string.Empty;
			rewardNameLabel.text = string.Empty;
			MiniChar2DSprite.enabled = false;
			Chara2DSprite.enabled = false;
			rareIconSprite.enabled = false;
			CharNameLabel.text = string.Empty;
		}

		//　現在の自分が得られる報酬
		if(way > 0){
			string next = Define.REWARD_ONLINE_TOP_RIGHT;
			next = next.Replace("#CHARA#", NHSingletonMonoBehaviour<DataManager>.Instance.GetRewardItemName(MRewardPresent, true));
			next = next.Replace("#POINT#", way.ToString("#,0"));
			rewardCharaLabel.text = next;
		}else{
			rewardCharaLabel.text = string.Empty;
		}

		bpEntity.SetParam();
	}
}
