/*
 * Shows an online battle result. Init sets the win, lose or draw sprites and music, moves both
 * teams' Spine objects into skeletonField at fixed slots with the opponent mirrored, and fades the
 * screen in. It then shows the score with the points gained, works out the points remaining to the
 * next reward, and starts a coroutine that opens a GetRewardPopUpEntity when there is a reward.
 * Update maps Escape to the battle edit button only while no other popup, load, quest result or
 * menu is active. OnlineBattleResult carries the result type and the spawned objects into Init.
 */
using System.Collections;
using System.Collections.Generic;
using System;

using UnityEngine;

public class OnlineBattleResultEntity : NorveRio.NHGameObject
{
	OnlineBattleResult result;
	public UIButton matchStartButton;
	public UIButton battleEditButton;
	public BPEntity bpEntity;
	public UI2DSprite sky2DSprite;
	public UI2DSprite ground2DSprite;
	public UISprite myResultSprite;
	public UISprite otherResultSprite;
	public UILabel myNameLabel;
	public UILabel otherNameLabel;
	public GameObject skeletonField;
	public UILabel totalScoreVLabel;
	public UILabel nextRewardVLabel;
	public UILabel nextRewardItemVLabel;
	public UISprite nextRewardItemSprite;
	public UILabel nextRewardItemNameLabel;
	public GameObject charaSpinePrefab;
	public GameObject petSpinePrefab;
	/// <summary>
	/// There are six slots, and each object takes the slot at its list position. Each team list
	/// must therefore hold at most six objects, and duplicate entries share the first slot through
	/// IndexOf.
	/// </summary>
	private UnityEngine.Vector3[] skeleton_pos = new Vector3[]{
		new Vector3 (-264, -150, -6),
		new Vector3 (-169, -118, -5),
		new Vector3 (-355, -88, -4),
		new Vector3 (-224, -62, -3),
		new Vector3 (-320, -38, -2),
		new Vector3 (-166, 0, -1),
	};
	public bool isPopUp = true;
	GetReward onlineReward;
	
	
	public void Init (OnlineBattleResult result, GetReward onlineReward) {
		
		this.onlineReward = onlineReward;
		switch (result.result_type) {
		case (int)Common.Enum.OnlineReslut.Win:
			myResultSprite.spriteName = "WIN";
			otherResultSprite.spriteName = "LOSE";
			BGMUtil.PlayBGMForContent(SoundDefine.BGM_RESULT_WIN);
			break;
		case (int)Common.Enum.OnlineReslut.Lose:
			myResultSprite.spriteName = "LOSE";
			otherResultSprite.spriteName = "WIN";
			SoundManager.Instance.PlayBGMOneShot(SoundDefine.BGM_LOSE);
			break;
		case (int)Common.Enum.OnlineReslut.Draw:
			myResultSprite.spriteName = "DRAW";
			otherResultSprite.spriteName = "DRAW";
			SoundManager.Instance.PlayBGMOneShot(SoundDefine.BGM_LOSE);
			break;
		}
		myNameLabel.text = NHSingletonMonoBehaviour<DataManager>.Instance.GetTUser().name;
		otherNameLabel.text = NHSingletonMonoBehaviour<DataManager>.Instance.otherDto.otherTUser.name;
		
		foreach(GameObject charaObject in result.charaEntityList)
		{
			charaObject.SetActive(true);
			charaObject.layer = 0;
			iTween.Stop(charaObject);
			SetParent(charaObject, skeletonField);
			Vector3 position = skeleton_pos[result.charaEntityList.IndexOf(charaObject)];
			SetPosition(charaObject, position.x, position.y, position.z, true);
			Vector3 scale = charaObject.transform.localScale;
			SetScale(charaObject, 1, scale.y, scale.z);
			AbsSpineEntity abs = charaObject.GetComponent<AbsSpineEntity>();
			
			//待機モーションを再生
			abs.state = SpineGameObject.MOTION_STATE.WAIT;
			abs.PlayAnimation("1_wait",true);
		}
		
		foreach(GameObject otherObject in result.otherEnityList)
		{
			otherObject.SetActive(true);
			otherObject.layer = 0;
			iTween.Stop(otherObject);
			SetParent(otherObject, skeletonField);
			Vector3 position = skeleton_pos[result.otherEnityList.IndexOf(otherObject)];
			// The opponent mirrors the player side by negating x and flipping scale x to -1, so
			// slot 0 at (-264, -150, -6) becomes (264, -150, -6).
			SetPosition(otherObject, -position.x, position.y, position.z, true);
			Vector3 scale = otherObject.transform.localScale;
			SetScale(otherObject, -1, scale.y, scale.z);
			AbsSpineEntity abs = otherObject.GetComponent<AbsSpineEntity>();
			//待機モーションを再生
			abs.state = SpineGameObject.MOTION_STATE.WAIT;
			abs.PlayAnimation("1_wait",true);
		}
		
		GetComponent<TweenAlpha>().enabled = true;
		GetComponent<TweenAlpha>().PlayForward();
		
		TOnlineScoreLog onlineScoreLog = NHSingletonMonoBehaviour<DataManager>.Instance.GetTOnlineScoreLog();
		// Win, draw and lose display +30, +20 and +10. This only feeds the label, and the score
		// itself is read as logged.
		int vicotry_point = 0;
		switch (result.result_type) {
		case (int)Common.Enum.OnlineReslut.Win:
			
			vicotry_point = 30;
			break;
		case (int)Common.Enum.OnlineReslut.Lose:
			
			vicotry_point = 10;
			break;
		case (int)Common.Enum.OnlineReslut.Draw:
			
			vicotry_point = 20;
			break;
		}
		// "#,0" adds thousands separators, and the bracket tags color the gain yellow. A score of
		// 12345 after a win shows "12,345(+30)" with the +30 in yellow.
		totalScoreVLabel.text = onlineScoreLog.score.ToString("#,0") + "([ffff00]+"+vicotry_point.ToString()+"[-])";
		NHSingletonMonoBehaviour<SocialUtil>.Instance.ReportScore((long)onlineScoreLog.score, SocialUtil.eRBreportID.RB_ScoreRank);
		// 次報酬の有無チェック
		List<MRewardPresent> rewardList = NHSingletonMonoBehaviour<DataManager>.Instance.GetMRewardPresentList(Define.REWARD_TYPE_ONLINE);
		TReward reward = NHSingletonMonoBehaviour<DataManager>.Instance.GetTReward(Define.REWARD_TYPE_ONLINE);
		//表示させるべき次の報酬情報
		MRewardPresent dispRewardDto = null;
		// With no reward record, the first list entry is the target, which requires a non-empty
		// list. Otherwise the target is the first entry whose count exceeds the recorded count,
		// and it stays null when none does.
		if (reward == null) {
			//	一つ目が初回
			dispRewardDto = rewardList[0];
		}
		else
		{
			for( int i = 0; i < rewardList.Count ; i++)
			{
				//	リストの最初の点数が現在のスコアより大きい
				if (rewardList[i].count > reward.count) {
					dispRewardDto = rewardList[i];
					break;
				}
			}
		}
		//初期化
		int totalMaxCount = 0;
		if (reward == null) {
			//	一つ目が初回
			dispRewardDto = rewardList[0];
		}
		else
		{
			totalMaxCount = reward.count;
			for( int i = 0; i < rewardList.Count ; i++)
			{
				//	リストの最初の点数が現在のスコアより大きい
				if (rewardList[i].count > reward.count) {
					dispRewardDto = rewardList[i];
					break;
				}
			}
		}

		// Takes the gap between the next reward threshold and the current score. With a threshold
		// of 1200 and a score of 700, the gap is 500, which exceeds 300, so addPoint is 300 minus
		// totalMaxCount mod 300. With a score of 1000, the gap is 200 and becomes addPoint. With
		// no next reward and totalMaxCount below 3,000,000, addPoint is again 300 minus the
		// remainder.
		int totalScoreMax = 0;
		if (dispRewardDto != null) {
			totalScoreMax = dispRewardDto.count - (int)onlineScoreLog.score;
		}
		int addPoint = 0;
		if (totalScoreMax > 300) {
			addPoint = 300 - (totalMaxCount % 300);
		} else if (dispRewardDto != null && totalScoreMax <= 300) {
			addPoint = totalScoreMax;
		} else if(totalMaxCount < 3000000) {
			addPoint = 300 - (totalMaxCount % 300);
		} else {
			addPoint = 0;
		}

		if (addPoint > 0) {
			string nextRewardVText = Define.REWARD_ONLINE_TOP_LEFT;
			nextRewardVLabel.text = nextRewardVText.Replace("#POINT#", addPoint.ToString("#,0"));
			string nextRewardItemNameLabelText = Define.REWARD_ONLINE_TOP_LEFT_NAME;
			// Equality with totalScoreMax marks the case where the next listed reward is the
			// target, so its item name is shown. Otherwise the text falls back to
			// ONLINE_DIA_REWARD_NUM.
			if (addPoint == totalScoreMax) {
				nextRewardItemNameLabel.text = nextRewardItemNameLabelText.Replace("#NAME#", NHSingletonMonoBehaviour<DataManager>.Instance.GetRewardItemName(dispRewardDto,false));
			} else {
				nextRewardItemNameLabel.text = nextRewardItemNameLabelText.Replace("#NAME#", Define.ONLINE_DIA_REWARD_NUM);
			}

		} else {
			nextRewardVLabel.text = string.Empty;
			nextRewardItemNameLabel.text = string.Empty;
		}


		bpEntity.SetParam ();
		StartCoroutine( ShowGetRewardPopup());
	}

	void Update () {
		if( NHSingletonMonoBehaviour<DataManager>.Instance.isPopup )
		{
			return;
		}
		if( NHSingletonMonoBehaviour<DataManager>.Instance.isLoading )
		{
			return;
		}
		if(NHSingletonMonoBehaviour<SceneManager>.Instance.isSceneLoad)
		{
			return;
		}
		
		if( NHSingletonMonoBehaviour<DataManager>.Instance.questResult != null)
		{
			return;
		}
		if(NHSingletonMonoBehaviour<DataManager>.Instance.isMenu)
		{
			return;
		}
		// ESCキーを検知
		if (Input.GetKeyDown (KeyCode.Escape) && battleEditButton.gameObject.GetActive () && battleEditButton.IsButtonEvent()) {
			
			// ボタンを実行
			battleEditButton.Click ();
		}
	}
	
	
	
	
	
	/// <summary>
	/// Waiting one frame after creating the popup lets its Start, which zeroes the scale, run
	/// before Init starts the grow tween. Clicking OK clears isPopUp and destroys the popup, whose
	/// OnDestroy resets the shared isPopup flag. With no reward, isPopUp is cleared at once.
	/// </summary>
	private IEnumerator ShowGetRewardPopup()
	{
		if( onlineReward != null)
		{
			GameObject popup = CreateGameObject("Prefabs/Entity/PopUp/Result/GetRewardPopup",this.gameObject);
			
			GetRewardPopUpEntity entity = popup.GetComponent<GetRewardPopUpEntity>();
			
			yield return null;
			
			entity.okButton.onClickListener += obj => {
				SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
				isPopUp = false;
				Destroy(popup);	
			};
			
			entity.Init(onlineReward);
			SoundManager.Instance.PlaySE(SoundDefine.SE_UNIT_GET);
		}
		else
		{
			isPopUp = false;
		}
	}
}

/// <summary>
/// Init reads only result_type and the two object lists, and the pet fields are not used there.
/// </summary>
public class OnlineBattleResult
{
	public int result_type;
	public List<GameObject> charaEntityList;
	public List<GameObject> otherEnityList;
	public GameObject petObject;
	public GameObject otherPetObject;
	
	public OnlineBattleResult(int result_type, List<GameObject> charaEntityList, List<GameObject> otherEnityList, GameObject petObject, GameObject otherPetObject)
	{
		this.result_type = result_type;
		this.charaEntityList = charaEntityList;
		this.otherEnityList = otherEnityList;
		this.petObject = petObject;
		this.otherPetObject = otherPetObject;
	}
}
