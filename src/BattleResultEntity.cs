/*
 * Drives the post-battle result screen. Init reads the quest result from DataManager, sets every
 * widget to a hidden starting state and starts ExecAnimaton, which reveals the stage, time, money
 * and experience and animates the level gauge. On a win it also shows the rank and the money
 * bonus. After that, the next button either calls the listener on a loss or starts
 * ExecDropAnimaton on a win, which opens treasure chests and shows reward popups one at a time
 * before the OK button appears. The coroutines, the button handlers and Update share three flags:
 * isMotion blocks input while a sequence runs, isSkip makes every timed wait fall through, and
 * isPopUp holds the sequence until the current popup is closed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NorveRio;

public class BattleResultEntity : NHGameObject
{
	/// <summary>
	/// Callback fired when the player leaves the result screen: from the next button after a loss,
	/// or from the OK button after the drop part of a win.
	/// </summary>
	public delegate void MotionEndListener();
	
	/// <summary>
	/// Rank grade derived from clear time. It holds the sprite shown for the grade, the bonus
	/// factor printed in the bonus bubble and the extra money counted up on top of the base money.
	/// </summary>
	private class Rank
	{
		public int rank;
		public string spriteName;
		public float add_bonus;
		public int add_money;
		
		/// <summary>
		/// Thresholds are inclusive upper bounds in the same unit as clearTime. For example,
		/// clearTime 150 fails the 120 check and passes the 180 check, giving rank 2, "RANK A" and
		/// factor 1.3; with money 1000 the extra is (int)(1000 * 0.3) = 300. Anything over 240 is
		/// rank 4 with no extra money. The cast truncates, so money below 10 yields 0 extra even at
		/// rank 3.
		/// </summary>
		public Rank(Result result)
		{
			if (result.clearTime <= 120)
			{
				rank = 1;
				spriteName = "RANK S";
				add_bonus = 1.5f;
				add_money = (int)(result.money * 0.5f);
			}
			else if (result.clearTime <= 180)
			{
				rank = 2;
				spriteName = "RANK A";
				add_bonus = 1.3f;
				add_money = (int)(result.money * 0.3f);
			}
			else if (result.clearTime <= 240)
			{
				rank = 3;
				spriteName = "RANK B";
				add_bonus = 1.1f;
				add_money = (int)(result.money * 0.1f);
			}
			else
			{
				rank = 4;
				spriteName = "RANK C";
				add_bonus = 1.0f;
				add_money = 0;
			}
			
		}
	}
	
	public AfterEffectAnimation liliyAnim;
	public AfterEffectAnimation lvUpAnim;
	/// <summary>
	/// Vertical offset in NGUI units. Init lowers each text group by this much and ExecAnimaton
	/// moves it back up while fading it in; ShowDrumrollAddText uses it for its bounce.
	/// </summary>
	private float textMoveY = 10;
	
	public GameObject quest_result_obj;
	public GameObject drop_result_obj;
	public UISprite titleSprite;
	public GameObject layer2_UIPanel;
	
	public GameObject stageTitleObj;
	public UILabel areaNumLabel;
	public UISprite areaSprite;
	public UISprite diffSprite;
	public UI2DSprite stageTitle2dSprite;
	
	public GameObject timeObj;
	public UILabel timeVLabel;
	
	public GameObject moneyObj;
	public UILabel moneyVLabel;
	
	public GameObject moneyBonusObj;
	public UILabel moneyBonusVLabel;
	public GameObject hukidashi;
	public UISprite hukidashiSprite;
	public UILabel moneyBonusMLabel;
	
	
	public GameObject expObj;
	public UILabel expVLabel;
	public GameObject expBarObj;
	public UISprite expBarSprite;
	
	public UISprite rankSprite;
	public UISprite retireSprite;
	
	public UIButton nextButton;
	
	/// <summary>
	/// Starts true, so neither Update nor the button handlers advance anything until ExecAnimaton
	/// finishes. It is set true again when the drop part starts.
	/// </summary>
	private bool isMotion = true;
	/// <summary>
	/// Once set, every "if (!isSkip)" wait in the coroutines is passed without yielding, so the
	/// remaining steps run at once to their end state. The next button clears it before the drop
	/// part.
	/// </summary>
	private bool isSkip;
	/// <summary>
	/// True while a popup made by CreateRewardPopup or CreateLvUpPopup is open. Only the popup's OK
	/// handler clears it, and ExecDropAnimaton polls it to show popups one at a time.
	/// </summary>
	private bool isPopUp;
	
	public GameObject drop_layer3_UIPanel;
	public UIGrid tresureGrid;
	public UIGrid itemGrid;
	/// <summary>
	/// Filled in Init from the grid children in grid order. Index i of tresureList is paired with
	/// index i of itemList and with tresureRewordList[i].
	/// </summary>
	List<GameObject> tresureList = new List<GameObject>();
	List<GameObject> itemList = new List<GameObject>();
	
	public UIButton okButton;
	
	public MotionEndListener listener;
	
	Result mResult;
	Rank mRank;
	
	List<GetReward> tresureRewordList;
	List<GetReward> areaRewordList;
	
	public GameObject getRewardPopUp;
	
	/// <summary>
	/// Maps the Escape key to a click on whichever of the two buttons is usable, but only when no
	/// animation, popup, loading or scene load is in progress. The next button is tried first, so
	/// at most one click happens per key press.
	/// </summary>
	void Update()
	{
		if (isMotion)
		{
			return;
		}
		
		if (isSkip)
		{
			return;
		}
		
		if (isPopUp)
		{
			return;
		}
		
		if (DataManager.Instance.isPopup)
		{
			return;
		}
		
		if (DataManager.Instance.isLoading)
		{
			return;
		}

		if (SceneManager.Instance.isSceneLoad)
		{
			return;
		}

		// バックキー対応
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (nextButton.isEnabled && nextButton.gameObject.GetActive() && nextButton.IsButtonEvent())
			{
				nextButton.Click();
				return;
			}

			if (okButton.isEnabled && okButton.gameObject.GetActive() && okButton.IsButtonEvent())
			{
				okButton.Click();
				return;
			}
		}
	}
	
	/// <summary>
	/// Does nothing when questResult is null. Otherwise it must run before any animation, since it
	/// fills mResult, mRank, the chest lists and the reward lists that ExecAnimaton,
	/// ExecDropAnimaton and the button handlers read.
	/// </summary>
	public void Init()
	{
		if (DataManager.Instance.questResult != null)
		{
			mResult = DataManager.Instance.questResult;
			
			MStage stage = DataManager.Instance.GetMStage(mResult.pQuest.m_stage_id);
			string stage_name = string.Empty;
			if (stage != null)
			{
				// Stage kind 4 always uses the "_1" background and hides the area number; other
				// kinds pick the background by difficulty.
				if (stage.kind == 4)
				{
					stage_name = "bg_" + mResult.pQuest.m_stage_id + "_1";
					areaNumLabel.transform.parent.gameObject.SetActive(false);
				}
				else
				{
					stage_name = "bg_" + mResult.pQuest.m_stage_id + "_" + mResult.pQuest.diff_type;
					
					areaNumLabel.text = mResult.pQuest.area_num.ToString();
				}
				
				Sprite stageTitleSprite = ResourcesLoader.Load2DSprite(stage_name, Localization.Get("result_title"), (int)stageTitle2dSprite.width, (int)stageTitle2dSprite.height);
				stageTitle2dSprite.sprite2D = stageTitleSprite;
				
				switch (mResult.pQuest.diff_type)
				{
				case (int)Define.DIFF_TYPE.EASY:
					diffSprite.spriteName = "str_easy";
					break;
				case (int)Define.DIFF_TYPE.NORMAL:
					diffSprite.spriteName = "str_normal";
					break;
				case (int)Define.DIFF_TYPE.HARD:
					diffSprite.spriteName = "str_hard";
					break;
				default:
					break;
				}
			}
			else
			{
				stage_name = "bg_0_1";
				
				Sprite stageTitleSprite = ResourcesLoader.Load2DSprite(stage_name, Localization.Get("result_title"), (int)stageTitle2dSprite.width, (int)stageTitle2dSprite.height);
				stageTitle2dSprite.sprite2D = stageTitleSprite;
				areaNumLabel.text = string.Empty;
				
				diffSprite.gameObject.SetActive(false);
				areaSprite.gameObject.SetActive(false);
			}
			
			if (mResult.isWin)
			{
				// mRank and the reward lists are set only on a win; the loss path leaves mRank
				// null, and every later use of it is inside an mResult.isWin branch.
				mRank = new Rank(mResult);

				tresureRewordList = DataManager.Instance.battleWinDto.tresureRewordList;
				areaRewordList = DataManager.Instance.battleWinDto.areaRewordList;
				
				// The chest count comes from the reward count, so only that many chests are shown
				// and opened later.
				mResult.tresureCnt = tresureRewordList.Count;
				
				moneyBonusMLabel.text = Define.STR_NAME_MONEY + "\n" + mRank.add_bonus.ToString("F1") + Define.STR_REWARD_MONEY_BONUS;
				rankSprite.spriteName = mRank.spriteName;

				SoundManager.Instance.SetTmpVolumeBGM(0.75f);
			}
			else
			{
				BGMUtil.PlayBGMForContent(SoundDefine.BGM_RESULT_LOSE);
			}

			// Parks the result panel 1500 units to the right; ExecAnimaton slides it back by
			// -1500.
			AddPositionX(quest_result_obj, 1500);
			
			SetScale(titleSprite.gameObject, 0, 0, 0);
			
			foreach (UIWidget widget in stageTitleObj.GetComponentsInChildren<UIWidget>())
			{
				widget.alpha = 0;
			}
			AddPositionY(stageTitleObj, -textMoveY);
			
			foreach (UIWidget widget in timeObj.GetComponentsInChildren<UIWidget>())
			{
				widget.alpha = 0;
			}
			AddPositionY(timeObj, -textMoveY);
			
			foreach (UIWidget widget in moneyObj.GetComponentsInChildren<UIWidget>())
			{
				widget.alpha = 0;
			}
			AddPositionY(moneyObj, -textMoveY);
			
			moneyBonusObj.SetActive(false);
			hukidashi.SetActive(false);
			
			foreach (UIWidget widget in expObj.GetComponentsInChildren<UIWidget>())
			{
				widget.alpha = 0;
			}
			AddPositionY(expObj, -textMoveY);
			
			foreach (UIWidget widget in expBarObj.GetComponentsInChildren<UIWidget>())
			{
				widget.alpha = 0;
			}
			AddPositionY(expBarObj, -textMoveY);
			
			// Shows the pre-battle progress as a fraction of the current level's requirement, for
			// example 80 of 100 gives 0.8. ExecAnimaton resets it to 0 before the gauge climbs.
			expBarSprite.fillAmount = (float)mResult.before_user_exp / (float)DataManager.Instance.GetMUserStatus(mResult.before_user_level).exp;
			
			rankSprite.alpha = 0;
			AddPositionY(rankSprite.gameObject, -textMoveY);
			
			retireSprite.gameObject.SetActive(false);
			
			// While a sequence runs, a click only sets isSkip. Afterwards the button disables
			// itself: a win continues to the drop part, and a loss goes straight to the listener.
			nextButton.onClickListener += delegate (GameObject obj) {
				if (isMotion)
				{
					isSkip = true;
				}
				else
				{
					SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
					isSkip = false;
					isMotion = true;
					nextButton.isEnabled = false;
					if (mResult.isWin)
					{
						StartCoroutine(ExecDropAnimaton());
					}
					else
					{
						if (listener != null)
						{
							listener();
						}
					}
				}
			};
			
			// Same skip-or-finish pattern as the next button. The OK button becomes visible only
			// at the end of ExecDropAnimaton, so on a win this is where the listener fires.
			okButton.onClickListener += delegate (GameObject obj) {
				if (isMotion)
				{
					isSkip = true;
				}
				else
				{
					okButton.isEnabled = false;
					SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
					if (listener != null)
					{
						listener();
					}
				}
			};
			
			nextButton.gameObject.SetActive(false);
			okButton.gameObject.SetActive(false);
			
			foreach (Transform item in tresureGrid.GetChildList())
			{
				tresureList.Add(item.gameObject);
			}
			foreach (Transform item in itemGrid.GetChildList())
			{
				itemList.Add(item.gameObject);
			}
			
			// Slots below tresureCnt get their reward's sprite, sized to the sprite's own rect and
			// scaled to zero until their chest opens; later slots are hidden. For example, 3
			// rewards in a 5-slot grid leaves slots 3 and 4 inactive.
			if (mResult.isWin)
			{
				for (int i = 0; i < tresureList.Count; i++)
				{
					if (i < mResult.tresureCnt)
					{
						GetReward reword = tresureRewordList[i];
						Sprite sprite = ItemUtil.GetRewardItemSprite(reword.kind, reword.item_id);
						UI2DSprite itemSprite = itemList[i].GetComponent<UI2DSprite>();
						itemSprite.width = (int)sprite.rect.width;
						itemSprite.height = (int)sprite.rect.height;
						itemSprite.sprite2D = sprite;
						
						SetScale(itemList[i], 0, 0, 0);
					}
					else
					{
						tresureList[i].SetActive(false);
						itemList[i].SetActive(false);
					}
				}
			}
			
			drop_result_obj.SetActive(false);
			
			StartCoroutine(ExecAnimaton());
		}
	}
	
	/// <summary>
	/// リザルト表示.
	/// </summary>
	/// <returns>The animaton.</returns>
	IEnumerator ExecAnimaton()
	{
		// Staged reveal: each wait is step_time, 0.2 s, while each fade lasts 0.4 s, so
		// consecutive groups overlap. Captions ("MSprite") come first and values ("VLabel")
		// follow, matched by widget name, and the time row is used only on a win.
		float time = 0;
		Vector3 from = Vector3.zero;
		Vector3 to = Vector3.zero;
		
		bool bLvUp = false;
		
		SoundManager.Instance.PlaySE(SoundDefine.SE_LILY_FLY);
		StartLilyAnimation();
		time = 0.3f;
		if (!isSkip) {
			yield return new WaitForSeconds(time);
		}
		
		time = 0.4f;
		if (!isSkip) {
			yield return new WaitForSeconds(time);
		}
		
		time = 0.3f;
		AddMoveTo(quest_result_obj, -1500, 0, time);
		
		if (!isSkip) {
			yield return new WaitForSeconds(time);
		}
		
		time = 0.2f;
		from = new Vector3(0.5f, 0.5f, 1.0f);
		to = new Vector3(1.2f, 1.2f, 1.0f);
		SetScaleTween(titleSprite, from, to, time);
		
		if (!isSkip) {
			yield return new WaitForSeconds(time);
		}
		
		time = 0.2f;
		from = new Vector3(1.2f, 1.2f, 1.0f);
		to = new Vector3(1.0f, 1.0f, 1.0f);
		SetScaleTween(titleSprite, from, to, time);

		if (!isSkip) {
			yield return new WaitForSeconds(time);
		}

		titleSprite.GetComponent<UISpriteAnimation>().enabled = true;
		titleSprite.GetComponent<UISpriteAnimation>().Play();
		
		float step_time = 0.2f;
		
		time = 0.4f;
		foreach (UIWidget widget in stageTitleObj.GetComponentsInChildren<UIWidget>())
		{
			SetAlphaTween(widget, 0, 1, time);
		}
		AddMoveTo(stageTitleObj, 0, textMoveY, time);
		
		if (!isSkip) {
			yield return new WaitForSeconds(step_time);
		}
		
		if (mResult.isWin)
		{
			foreach (UIWidget widget in timeObj.GetComponentsInChildren<UIWidget>())
			{
				if (widget.name == "MSprite")
				{
					SetAlphaTween(widget, 0, 1, time);
					AddMoveTo(widget.gameObject, 0, textMoveY, time);
				}
			}
			
			if (!isSkip) {
				yield return new WaitForSeconds(step_time);
			}
		}
		
		foreach (UIWidget widget in moneyObj.GetComponentsInChildren<UIWidget>())
		{
			if (widget.name == "MSprite")
			{
				SetAlphaTween(widget, 0, 1, time);
				AddMoveTo(widget.gameObject, 0, textMoveY, time);
			}
		}
		
		if (!isSkip) {
			yield return new WaitForSeconds(step_time);
		}
		
		foreach (UIWidget widget in expObj.GetComponentsInChildren<UIWidget>())
		{
			if (widget.name == "MSprite")
			{
				SetAlphaTween(widget, 0, 1, time);
				AddMoveTo(widget.gameObject, 0, textMoveY, time);
			}
		}
		
		if (!isSkip) {
			yield return new WaitForSeconds(step_time);
		}
		
		foreach (UIWidget widget in expBarObj.GetComponentsInChildren<UIWidget>())
		{
			SetAlphaTween(widget, 0, 1, time);
		}
		AddMoveTo(expBarObj, 0, textMoveY, time);
		
		if (!isSkip) {
			yield return new WaitForSeconds(step_time);
		}
		
		if (mResult.exp > 0)
		{
			SoundManager.Instance.PlaySELoop(SoundDefine.SE_LEVEL_GAGE);
		}
		
		if (mResult.isWin)
		{
			foreach (UIWidget widget in timeObj.GetComponentsInChildren<UIWidget>())
			{
				if (widget.name == "VLabel")
				{
					SetAlphaTween(widget, 0, 1, time);
					AddMoveTo(widget.gameObject, 0, textMoveY, time);
					StartCoroutine(ShowDrumrollTimeText(widget as UILabel, mResult.clearTime, time));
				}
			}
			
			if (!isSkip) {
				yield return new WaitForSeconds(step_time);
			}
		}
		
		foreach (UIWidget widget in moneyObj.GetComponentsInChildren<UIWidget>())
		{
			if (widget.name == "VLabel")
			{
				SetAlphaTween(widget, 0, 1, time);
				AddMoveTo(widget.gameObject, 0, textMoveY, time);
				StartCoroutine(ShowDrumrollText(widget as UILabel, mResult.money, time));
			}
		}
		
		if (!isSkip) {
			yield return new WaitForSeconds(step_time);
		}
		
		foreach (UIWidget widget in expObj.GetComponentsInChildren<UIWidget>())
		{
			if (widget.name == "VLabel")
			{
				SetAlphaTween(widget, 0, 1, time);
				AddMoveTo(widget.gameObject, 0, textMoveY, time);
				StartCoroutine(ShowDrumrollText(widget as UILabel, mResult.exp, time));
			}
		}
		
		if (!isSkip) {
			yield return new WaitForSeconds(step_time);
		}
		
		
		// The gauge is filled in 20 ticks over 1 second.
		time = 1.0f;
		int fps = 20;
		
		expBarSprite.fillAmount = 0;
		
		float per = (float)mResult.before_user_exp / mResult.before_user_need_exp;
		
		float tmp_per = per;
		// exp is split into 20 equal parts, and the last tick adds what is left in nokori instead.
		// For example, before_user_exp 80, requirement 100 and exp 40 give 2 per tick. After 10
		// ticks tmp_exp is 100, the bar is full and a level up plays; tmp_exp then drops to 0, and
		// the last 10 ticks reach 20, a bar of 0.2 on the next level.
		float add_exp = mResult.exp / (float)fps;
		float tmp_exp = mResult.before_user_exp;
		int lvup_count = 0;
		float nokori = mResult.exp;
		
		// レベル経験値ゲージアニメーション
		for (int i = 0; i < fps; i++)
		{
			// 残りの経験値を加えていく
			if (i == (fps - 1))
			{
				tmp_exp += nokori;
			}
			else
			{
				tmp_exp += add_exp;
			}
			
			nokori -= add_exp;
			
			if (nokori < 0)
			{
				nokori = 0;
			}
			
			// 経験値ゲージをセットしていく
			tmp_per = tmp_exp / DataManager.Instance.GetMUserStatus(mResult.before_user_level + lvup_count).exp;
			if (tmp_per >= 1)
			{
				tmp_per = 1;
			}
			
			expBarSprite.fillAmount = tmp_per;
			
			// ゲージいっぱいだったらレベルアップ演出
			if (tmp_per == 1.0f)
			{
				// At most one level up is handled per tick. The gauge loop sound is stopped for
				// the level-up effect and restarted afterward.
				bLvUp = true;
				
				SoundManager.Instance.StopLoopSE();
				// エフェクト演出
				lvUpAnim.GoToAndPlay (0);
				SoundManager.Instance.PlaySE(SoundDefine.SE_LV_UP);
				
				if (!isSkip)
				{
					yield return new WaitForSeconds(1.3f);
				}
				
				SoundManager.Instance.PlaySELoop(SoundDefine.SE_LEVEL_GAGE);
				
				// 経験値ゲージを0にする
				tmp_exp -= DataManager.Instance.GetMUserStatus(mResult.before_user_level + lvup_count).exp;
				lvup_count++;

				expBarSprite.fillAmount = 0;
			}
			
			if (!isSkip) {
				yield return new WaitForSeconds(time / fps);
			}
		}
		
		// Stops the gauge loop sound whether or not the last tick was a level up.
		SoundManager.Instance.StopLoopSE();
		
		// ランク
		if (mResult.isWin)
		{
			time = 0.2f;
			from = new Vector3(2.0f, 2.0f, 1.0f);
			to = new Vector3(0.9f, 0.9f, 1.0f);
			SetScaleTween(rankSprite, from, to, time);
			SetAlphaTween(rankSprite, 0.5f, 1, time);
			
			// Each rank value from 1 to 4 plays its own sound.
			switch (mRank.rank)
			{
			case 1:
				SoundManager.Instance.PlaySE(SoundDefine.SE_RANK_S);
				break;
			case 2:
				SoundManager.Instance.PlaySE(SoundDefine.SE_RANK_A);
				break;
			case 3:
				SoundManager.Instance.PlaySE(SoundDefine.SE_RANK_B);
				break;
			case 4:
				SoundManager.Instance.PlaySE(SoundDefine.SE_RANK_C);
				break;
			}
			
			if (!isSkip) {
				yield return new WaitForSeconds(time);
			}
			
			time = 0.1f;
			from = new Vector3(0.9f, 0.9f, 1.0f);
			to = new Vector3(1.0f, 1.0f, 1.0f);
			SetScaleTween(rankSprite, from, to, time);
			
			if (!isSkip) {
				yield return new WaitForSeconds(time);
			}
			
			// Uses the same 240 limit as rank B in Rank, so the bonus bubble appears for ranks S,
			// A and B and never for rank C.
			if(mResult.clearTime <= 240)
			{
				time = 0.3f;
				from = new Vector3(0.0f, 0.0f, 1.0f);
				to = new Vector3(1.2f, 1.2f, 1.0f);
				hukidashi.SetActive(true);
				
				
				// ラベルは既にセットされているが、演出のため一旦表示を消す
				moneyBonusMLabel.enabled = false;
				
				SetScaleTween(hukidashiSprite, from, to, time);
				
				if (!isSkip) {
					yield return new WaitForSeconds(time);
				}
				time = 0.1f;
				from = new Vector3(1.2f, 1.2f, 1.0f);
				to = new Vector3(1.0f, 1.0f, 1.0f);
				SetScaleTween(hukidashiSprite, from, to, time);
				
				if (!isSkip) {
					yield return new WaitForSeconds(time);
				}
				
				time = 0.4f;
				
				moneyBonusMLabel.enabled = true;
				moneyBonusObj.SetActive(true);
				moneyObj.SetActive(false);
				// Copies the money text already counted up, so the bonus row starts where the
				// money row left off before that row is hidden.
				moneyBonusVLabel.text = moneyVLabel.text;
				// The count starts from mResult.money, the same base add_money was derived
				// from in Rank.
				StartCoroutine(ShowDrumrollAddText(moneyBonusVLabel, mResult.money, mRank.add_money, time));
				
				time = 0.025f;
				// Three wobbles of the bubble, each tilting to +5 and -5 degrees about z in four
				// 0.025 s steps, about 0.3 s in all. They run while the bonus count continues in
				// its own coroutine.
				for (int i = 0; i < 3; i++)
				{
					from = new Vector3(0.0f, 0.0f, 0.0f);
					to = new Vector3(0.0f, 0.0f, 5.0f);
					SetRotateTween(hukidashi, from, to, time);
					
					if (!isSkip) {
						yield return new WaitForSeconds(time);
					}
					
					from = new Vector3(0.0f, 0.0f, 5.0f);
					to = new Vector3(0.0f, 0.0f, 0.0f);
					SetRotateTween(hukidashi, from, to, time);
					
					if (!isSkip) {
						yield return new WaitForSeconds(time);
					}
					
					from = new Vector3(0.0f, 0.0f, 0.0f);
					to = new Vector3(0.0f, 0.0f, -5.0f);
					SetRotateTween(hukidashi, from, to, time);
					
					if (!isSkip) {
						yield return new WaitForSeconds(time);
					}
					
					from = new Vector3(0.0f, 0.0f, -5.0f);
					to = new Vector3(0.0f, 0.0f, 0.0f);
					SetRotateTween(hukidashi, from, to, time);
					
					if (!isSkip) {
						yield return new WaitForSeconds(time);
					}
				}
			}
		}
		else
		{
			// A loss shows the retire mark instead of a rank.
			retireSprite.gameObject.SetActive(true);
		}
		
		// リザルトパートを抜けて、レベルアップポップアップ
		if (bLvUp)
		{
			// Only reached if the gauge filled at least once. After a 0.1 s pause a level-up popup
			// opens; the next button is shown right after, while Update ignores the back key until
			// the popup's OK clears isPopUp.
			time = 0.1f;
			if (!isSkip) {
				yield return new WaitForSeconds(time);
			}
			
			GetRewardPopUpEntity entity = CreateLvUpPopup();
			entity.InitPlLvUp();
		}
		
		// モーション終了
		nextButton.gameObject.SetActive(true);
		// From now on, a next click leaves the result part instead of skipping.
		isMotion = false;
	}
	
	/// <summary>
	/// ドロップアイテム.
	/// </summary>
	/// <returns>The drop animaton.</returns>
	IEnumerator ExecDropAnimaton()
	{
		float time = 0;
		
		// リザルトパートは閉じる
		time = 0.3f;
		// Slides the result part and every layer of the drop part 1500 units left together, so one
		// moves out as the other moves in.
		AddMoveTo(quest_result_obj, -1500, 0, time);
		AddMoveTo(layer2_UIPanel, -1500, 0, time);
		
		drop_result_obj.SetActive(true);
		AddMoveTo(drop_result_obj, -1500, 0, time);
		AddMoveTo(drop_layer3_UIPanel, -1500, 0, time);
		AddMoveTo(tresureGrid.gameObject, -1500, 0, time);
		GameObject mat = FindChildTransform(drop_result_obj, "Layer1");
		AddMoveTo(mat, -1500, 0, time);
		
		if (!isSkip)
		{
			yield return new WaitForSeconds(time);
		}
		
		// ドロップパートの演出
		int anim_opem_count = 0;
		int anim_end_count = 0;
		// Opens the chests 0.25 s apart; this spacing does not check isSkip. With zero chests the
		// loop never runs and the wait below passes at once.
		for (int i = 0; i < mResult.tresureCnt; i++)
		{
			SoundManager.Instance.PlaySE(SoundDefine.SE_TRESURE_OPEN);
			
			GameObject item = tresureList[i];
			UI2DSprite itemSprite = itemList[i].GetComponent<UI2DSprite>();
			AfterEffectAnimation anim = item.GetComponent<AfterEffectAnimation>();
			
			// The item reveal starts at frame 14 of each chest animation. It indexes with
			// anim_opem_count rather than i because the delegate runs later, so each time any
			// chest reaches that frame the next item pops.
			anim.OnEnterFrame = delegate(int index) {
				if (index == 14)
				{
					SoundManager.Instance.PlaySE(SoundDefine.SE_TRESURE_ITEM);
					StartCoroutine(ShowItemAnimation(itemList[anim_opem_count].GetComponent<UI2DSprite>()));
					anim_opem_count++;
				}
			};
			
			anim.OnAnimationComplete = delegate() {
				anim_end_count++;
			};
			
			anim.Play();
			
			yield return new WaitForSeconds(0.25f);
		}
		
		// Holds until every chest's animation has reported completion.
		while (anim_end_count != mResult.tresureCnt)
		{
			yield return null;
		}
		
		// ドロップ画面で、ポップアップ表示させる
		
		// 報酬
		foreach (GetReward reword in tresureRewordList)
		{
			// Polling isPopUp before each popup keeps only one open at a time. The extra waits
			// after each list make the last popup of a group close before the next group starts.
			while (isPopUp)
			{
				yield return null;
			}
			
			// Only treasure rewards of kind 1, 2 or 5 get a popup; other kinds still count as
			// chests but are shown without one.
			if (reword.kind == 1 || reword.kind == 2 || reword.kind == 5)
			{
				GetRewardPopUpEntity entity = CreateRewardPopup();
				entity.Init(reword);
			}
		}
		
		while (isPopUp)
		{
			yield return null;
		}
		
		// 報酬
		foreach (GetReward reword in areaRewordList)
		{
			while (isPopUp)
			{
				yield return null;
			}
			
			GetRewardPopUpEntity entity = CreateRewardPopup();
			entity.Init(reword);
		}
		
		while (isPopUp)
		{
			yield return null;
		}
		
		// 次難度開放
		if (DataManager.Instance.battleWinDto.ret_next_diff > 0)
		{
			// A positive ret_next_diff is passed to InitDiffType; zero or less shows nothing.
			GetRewardPopUpEntity entity = CreateRewardPopup();
			entity.InitDiffType(DataManager.Instance.battleWinDto.ret_next_diff);
		}
		
		while (isPopUp)
		{
			yield return null;
		}
		
		// 漫画演出
		List<int> comicNoPopupList = ComicUtil.GetComicPopupNumList();
		foreach (int no in comicNoPopupList)
		{
			while (isPopUp)
			{
				yield return null;
			}
			
			GetRewardPopUpEntity entity = CreateRewardPopup();
			entity.InitComic(no);
		}

		while (isPopUp)
		{
			yield return null;
		}
		
		// 終了
		isMotion = false;
		okButton.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// アイテム演出
	/// </summary>
	/// <returns>The item animation.</returns>
	/// <param name="itemSprite">Item sprite.</param>
	IEnumerator ShowItemAnimation(UI2DSprite itemSprite)
	{
		// Pops the item from half size to full with alpha going from 0.5 to 1, then shrinks it
		// back to half over another 0.1 s. These waits ignore isSkip.
		float time = 0;
		Vector3 from = Vector3.zero;
		Vector3 to = Vector3.zero;
		
		time = 0.1f;
		from = new Vector3(0.5f, 0.5f, 1.0f);
		to = new Vector3(1.0f, 1.0f, 1.0f);
		SetScaleTween(itemSprite, from, to, time);
		SetAlphaTween(itemSprite, 0.5f, 1, time);
		
		yield return new WaitForSeconds(time);
		
		time = 0.1f;
		from = new Vector3(1.0f, 1.0f, 1.0f);
		to = new Vector3(0.5f, 0.5f, 1.0f);
		SetScaleTween(itemSprite, from, to, time);
		
		yield return new WaitForSeconds(time);
	}
	
	/// <summary>
	/// Counts a label up to num in 20 steps spread over time. Integer division leaves a remainder,
	/// so the last step snaps to num. For num 1234, each step adds 61, giving 1159 after 19 steps
	/// and 1234 at the end; "#,0" writes it with group separators, such as 1,234.
	/// </summary>
	IEnumerator ShowDrumrollText(UILabel label, int num, float time)
	{
		int fps = 20;
		int tmp_num = 0;
		
		for (int i = 0; i < fps; i++)
		{
			tmp_num += num / fps;
			
			if (i == (fps - 1))
			{
				tmp_num = num;
			}
			
			label.text = tmp_num.ToString("#,0");
			
			if (!isSkip) {
				yield return new WaitForSeconds(time / fps);
			}
		}
	}
	
	/// <summary>
	/// Same count-up but shown on top of base_num, with the gauge loop sound while num is positive.
	/// For base 1000 and num 300, each step adds 15 and the label ends at 1,300. Afterwards it
	/// bounces the label's parent up by textMoveY and back in 0.1 s steps that are not skipped.
	/// </summary>
	IEnumerator ShowDrumrollAddText(UILabel label, int base_num, int num, float time)
	{
		int fps = 20;
		
		if (num > 0)
		{
			SoundManager.Instance.PlaySELoop(SoundDefine.SE_LEVEL_GAGE);
		}
		
		int tmp_num = 0;
		
		for (int i = 0; i < fps; i++)
		{
			tmp_num += num / fps;
			
			if (i == (fps - 1))
			{
				tmp_num = num;
			}
			
			label.text = (base_num + tmp_num).ToString("#,0");
			
			if (!isSkip) {
				yield return new WaitForSeconds(time / fps);
			}
		}
		
		SoundManager.Instance.StopLoopSE();
		
		time = 0.1f;
		AddMoveTo(label.transform.parent.gameObject, 0, textMoveY, time);
		yield return new WaitForSeconds(time);
		AddMoveTo(label.transform.parent.gameObject, 0, -textMoveY, time);
		yield return new WaitForSeconds(time);
	}
	
	/// <summary>
	/// Counts seconds up like ShowDrumrollText but prints them as hh:mm:ss into timeVLabel. For
	/// 3725: hour 1, minute 3725 / 60 % 60 = 62 % 60 = 2, second 5, giving "01:02:05". Values of
	/// 100 hours or more show 99:59:59.
	/// </summary>
	IEnumerator ShowDrumrollTimeText(UILabel label, int num, float time)
	{
		int fps = 20;
		int tmp_num = 0;
		
		for (int i = 0; i < fps; i++)
		{
			tmp_num += num / fps;
			
			if (i == (fps - 1))
			{
				tmp_num = num;
			}
			
			int hour = tmp_num / 60 / 60;
			int minite = tmp_num / 60 % 60;
			int second = tmp_num % 60;
			
			if (hour >= 100)
			{
				hour = 99;
				minite = 59;
				second = 59;
			}
			
			string hour_str = hour.ToString("D2");
			string minite_str = minite.ToString("D2");
			string second_str = second.ToString("D2");
			
			timeVLabel.text = hour_str + ":" + minite_str + ":" + second_str;
			
			if (!isSkip) {
				yield return new WaitForSeconds(time / fps);
			}
		}
	}
	
	/// <summary>
	/// Plays the animation once from frame 0; each completion then restarts it at frame 21, so the
	/// frames before 21 play only the first time.
	/// </summary>
	private void StartLilyAnimation()
	{
		liliyAnim.GoToAndPlay(0);
		liliyAnim.OnAnimationComplete = delegate {
			liliyAnim.GoToAndPlay (21);
		};
	}
	
	/// <summary>
	/// Instantiates the popup prefab under this object and sets isPopUp. The sequences in this
	/// class wait on that flag, and only the popup's OK click destroys it and clears the flag.
	/// Callers then run one of the returned entity's Init variants.
	/// </summary>
	private GetRewardPopUpEntity CreateRewardPopup()
	{
		GameObject popup = CreateGameObject(getRewardPopUp, gameObject);
		GetRewardPopUpEntity entity = popup.GetComponent<GetRewardPopUpEntity>();
		
		SoundManager.Instance.PlaySE(SoundDefine.SE_UNIT_GET);
		
		entity.okButton.onClickListener += delegate(GameObject obj) {
			SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
			Destroy(popup);
			isPopUp = false;
		};
		
		isPopUp = true;
		
		return entity;
	}

	private GetRewardPopUpEntity CreateLvUpPopup()
	{
		GameObject popup = CreateGameObject(getRewardPopUp, gameObject);

		// Sets the popup's cameras to depth 10 for the NGUI layer and 11 for the AE and Spine
		// layers. Unity draws higher-depth cameras later, so these render after any camera of
		// lower depth. Otherwise this works like CreateRewardPopup.
		popup.gameObject.transform.FindChild("Layer1(NGUI)").gameObject.GetComponent<Camera>().depth = 10;

		popup.gameObject.transform.FindChild("Layer2(AE)").gameObject.GetComponent<Camera>().depth = 11;
		popup.gameObject.transform.FindChild("Layer2(Spine)").gameObject.GetComponent<Camera>().depth = 11;

		GetRewardPopUpEntity entity = popup.GetComponent<GetRewardPopUpEntity>();
		
		SoundManager.Instance.PlaySE(SoundDefine.SE_UNIT_GET);
		
		entity.okButton.onClickListener += delegate(GameObject obj) {
			SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
			Destroy(popup);
			isPopUp = false;
		};
		
		isPopUp = true;
		
		return entity;
	}
}
