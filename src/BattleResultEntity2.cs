/*
 * Drives the post-battle result screen: Init copies the quest result from DataManager, fills the
 * stage header, hides and offsets the panels, wires four buttons and starts ExecAnimaton.
 * ExecAnimaton reveals time, money and exp, fills the exp gauge with level-up flashes, then shows
 * rank and money bonus on a win or the retire mark on a loss, and finally shows nextButton. The
 * shared isMotion and isSkip flags turn any button click made during a sequence into a skip
 * request, which drops most of the remaining waits. On a win the next click runs ExecDropAnimaton,
 * which opens the chests and then shows reward popups one at a time, gated by isPopUp.
 * ExecResultParty then slides in the party panel, and the listener delegate is called when the
 * user leaves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleResultEntity2 : NorveRio.NHGameObject
{
	/// <summary>
	/// Started from frame 0 by StartLilyAnimation, then replayed from frame 21 each time it
	/// completes.
	/// </summary>
	public AfterEffectAnimation liliyAnim;

	/// <summary>
	/// Restarted from frame 0 every time the exp gauge reaches full during ExecAnimaton.
	/// </summary>
	public AfterEffectAnimation lvUpAnim;
	
	/// <summary>
	/// Slid off by -1500 when advancing past the first page, either to the drop page or straight to
	/// the party page.
	/// </summary>
	public GameObject quest_result_obj;

	/// <summary>
	/// Inactive until ExecDropAnimaton activates it and slides it in; ExecResultParty pushes it
	/// further to -3000.
	/// </summary>
	public GameObject drop_result_obj;

	/// <summary>
	/// Inactive until ExecResultParty activates it and sets up its BattleResultParty icons.
	/// </summary>
	public GameObject party_result_obj;

	/// <summary>
	/// タイトル表示
	/// </summary>
	public UISprite titleSprite;
	
	//console_layer2
	public GameObject layer2_UIPanel;
	
	//ステージタイトル
	public GameObject stageTitleObj;
	/// <summary>
	/// エリア数
	/// </summary>
	public UILabel areaNumLabel;
	/// <summary>
	/// エリア表示
	/// </summary>
	public UISprite areaSprite;
	/// <summary>
	/// 難易度
	/// </summary>
	public UISprite diffSprite;
	/// <summary>
	/// ステージ背景
	/// </summary>
	public UI2DSprite stageTitle2dSprite;

	//クリア時間
	public GameObject timeObj;
	/// <summary>
	/// クリア時間
	/// </summary>
	public UILabel timeVLabel;

	//獲得メダル
	public GameObject moneyObj;
	/// <summary>
	/// 獲得メダル
	/// </summary>
	public UILabel moneyVLabel;

	//メダルボーナス
	public GameObject moneyBonusObj;
	/// <summary>
	/// メダルボーナス数
	/// </summary>
	public UILabel moneyBonusVLabel;
	/// <summary>
	/// ふきだし
	/// </summary>
	public GameObject hukidashi;
	/// <summary>
	/// ふきだし
	/// </summary>
	public UISprite hukidashiSprite;
	/// <summary>
	/// ランク倍率表示用
	/// </summary>
	public UILabel moneyBonusMLabel;
	
	//獲得経験値
	public GameObject expObj;
	/// <summary>
	/// 獲得経験値
	/// </summary>
	public UILabel expVLabel;
	
	//経験値ゲージ
	public GameObject expBarObj;
	/// <summary>
	/// 経験値動的スプライト
	/// </summary>
	public UISprite expBarSprite;
	
	//ランクSprite
	public UISprite rankSprite;
	
	//リタイアSprite
	public UISprite retireSprite;
	
	//次へボタン
	public UIButton nextButton;
	
	/// <summary>
	/// 演出スキップ制御
	/// </summary>
	private bool isSkip = false;
	/// <summary>
	/// ポップアップフラグ
	/// </summary>
	private bool isPopUp = false;
	/// <summary>
	/// quest_club_resultのquest_layer3_1
	/// </summary>
	public GameObject drop_layer3_UIPanel;


	/// <summary>
	/// quest_club_resultのbg
	/// </summary>
	public GameObject bg2;

	/// <summary>
	/// quest_club_result アイテムGrid 箱
	/// </summary>
	public UIGrid tresureGrid;

	/// <summary>
	/// quest_club_result アイテムGrid アイテム
	/// </summary>
	public UIGrid itemGrid;

	//OKボタン
	public UIButton okButton;

	//次へ ボタン
	public UIButton Next_Button;

	/// <summary>
	/// Shown by ExecResultParty; once isMotion is false it disables itself and calls listener.
	/// </summary>
	public UIButton PartyOK_Button;
	
	/// <summary>
	/// 全て終りリストナー
	/// </summary>
	public MotionEndListener listener;

	/// <summary>
	/// Init shifts each revealed section down by this amount, and ExecAnimaton moves it up by the
	/// same amount, so the sections end where the scene placed them.
	/// </summary>
	private float textMoveY = 10;
	/// <summary>
	/// Copied from DataManager.questResult in Init; every coroutine reads it, so the screen depends
	/// on Init having found a result.
	/// </summary>
	private Result mResult;
	/// <summary>
	/// Only built on a win and only read in win branches.
	/// </summary>
	private Rank mRank;
	/// <summary>
	/// Both reward lists come from battleWinDto and are only assigned on a win.
	/// </summary>
	private List<GetReward> tresureRewordList;
	private List<GetReward> areaRewordList;

	public GameObject getRewardPopUp;
	
	/// <summary>
	/// True while a sequence plays; every button handler treats a click as a skip request while it
	/// is set. Cleared at the end of ExecAnimaton and ExecDropAnimaton and at the start of
	/// ExecResultParty.
	/// </summary>
	private bool isMotion = true;
	/// <summary>
	/// Chooses between going on to the party page (Next_Button) and finishing through okButton and
	/// listener.
	/// </summary>
	private bool isEventBtl = true;

	/// <summary>
	/// Filled from the grid children in Init and paired by index, so chest i reveals item i.
	/// </summary>
	private List<GameObject> tresureList = new List<GameObject>();
	private List<GameObject> itemList = new List<GameObject>();

	public void Init()
	{
		// With no result Init returns before wiring buttons or starting any animation, leaving the
		// screen as placed in the scene.
		if( null == NHSingletonMonoBehaviour<DataManager>.Instance.questResult )
		{
			return;
		}
		mResult = NHSingletonMonoBehaviour<DataManager>.Instance.questResult;
		MStage stage_db = NHSingletonMonoBehaviour<DataManager>.Instance.GetMStage(mResult.pQuest.m_stage_id);

		//背景
		string sprite_name = string.Empty;
		if(null != stage_db)
		{
			// Stage kind 4 uses background suffix _1 and hides the area number; otherwise the
			// suffix is the difficulty, e.g. stage 12 on difficulty 2 loads "bg_12_2".
			if(stage_db.kind == 4) //対人戦
			{
				sprite_name = "bg_"+mResult.pQuest.m_stage_id+"_1";				
				areaNumLabel.transform.parent.gameObject.SetActive(false);
			}
			else
			{
				sprite_name = "bg_"+mResult.pQuest.m_stage_id+"_"+mResult.pQuest.diff_type;
				areaNumLabel.text = mResult.pQuest.area_num.ToString();
			}

			Sprite bg2DSprite = ResourcesLoader.Load2DSprite(sprite_name,Localization.Get("result_title"),stageTitle2dSprite.width,stageTitle2dSprite.height);			
			stageTitle2dSprite.sprite2D = bg2DSprite;

			//難易度テクスチャ
			switch(mResult.pQuest.diff_type) 
			{
				// Difficulty values other than 1 to 3 leave the sprite name as set in the scene.
				case 1:
					diffSprite.spriteName = "str_easy";
					break;
				case 2:
					diffSprite.spriteName = "str_normal";
					break;
				case 3:
					diffSprite.spriteName = "str_hard";
					break;					
			}
		}
		else
		{
			// Without a stage record the fixed bg_0_1 background is used and area and difficulty
			// are hidden.
			sprite_name = "bg_0_1";	
			Sprite bg2DSprite = ResourcesLoader.Load2DSprite(sprite_name,Localization.Get("result_title"),stageTitle2dSprite.width,stageTitle2dSprite.height);			
			stageTitle2dSprite.sprite2D = bg2DSprite;
			areaNumLabel.text = string.Empty;
			diffSprite.gameObject.SetActive(false);
			areaSprite.gameObject.SetActive(false);
		}
		
		//勝利時のデータ
		if(mResult.isWin)
		{
			// Rank is derived from clear time alone; see the Rank thresholds below.
			mRank = new Rank(mResult);

			tresureRewordList   = NHSingletonMonoBehaviour<DataManager>.Instance.battleWinDto.tresureRewordList;
			areaRewordList = NHSingletonMonoBehaviour<DataManager>.Instance.battleWinDto.areaRewordList;

			// Overwrites tresureCnt with the reward count, which drives both the chest setup loop
			// below and the chest loop in ExecDropAnimaton.
			mResult.tresureCnt = this.tresureRewordList.Count;

			// Shows the multiplier with one decimal, e.g. rank A gives "1.3".
			moneyBonusMLabel.text = Define.STR_NAME_MONEY + "\n"+mRank.add_bonus.ToString("F1") + Define.STR_REWARD_MONEY_BONUS;
			rankSprite.spriteName = mRank.spriteName;

			// A win only lowers the current BGM to 0.75 volume; a loss switches to the lose BGM.
			SoundManager.Instance.SetTmpVolumeBGM(0.75f);
		}
		else 
		{
			BGMUtil.PlayBGMForContent(SoundDefine.BGM_RESULT_LOSE);
		}

		//layer2
		AddPositionX(layer2_UIPanel, 1500f, true);
		
		//タイトル
		SetScale(titleSprite.gameObject, 0,0,0);
		
		//ステージタイトル
		foreach(UIWidget item in stageTitleObj.GetComponentsInChildren<UIWidget>())
		{
			// Each section is hidden here by zero alpha and the textMoveY drop; ExecAnimaton later
			// tweens alpha 0 to 1 and moves it back up.
			item.alpha = 0;		
		}
		AddPositionY(stageTitleObj, -textMoveY, true);
		
		//クリア時間
		foreach(UIWidget item in timeObj.GetComponentsInChildren<UIWidget>())
		{
			item.alpha = 0;		
		}
		AddPositionY(timeObj, -textMoveY, true);
		
		//獲得メダル
		foreach(UIWidget item in moneyObj.GetComponentsInChildren<UIWidget>())
		{
			item.alpha = 0;		
		}
		AddPositionY(moneyObj, -textMoveY, true);
		
		//メダルボーナス
		moneyBonusObj.SetActive(false);		
		// The bonus bubble stays hidden unless the clear is fast enough for a bonus.
		hukidashi.SetActive(false);
	
		//獲得経験値
		foreach(UIWidget item in expObj.GetComponentsInChildren<UIWidget>())
		{
			item.alpha = 0;		
		}
		AddPositionY(expObj, -textMoveY, true);
		
		//経験値ゲージ
		foreach(UIWidget item in expBarObj.GetComponentsInChildren<UIWidget>())
		{
			item.alpha = 0;		
		}
		AddPositionY(expBarObj, -textMoveY, true);

		// Starting fill is exp held over exp needed for that level, e.g. 30 of 120 gives 0.25;
		// ExecAnimaton resets it to 0 before filling.
		expBarSprite.fillAmount = (float)mResult.before_user_exp/NHSingletonMonoBehaviour<DataManager>.Instance.GetMUserStatus(mResult.before_user_level).exp;

		//ランクSprite
		rankSprite.alpha = 0;
		AddPositionY(rankSprite.gameObject, -textMoveY, true);
		
		//リタイアSprite
		retireSprite.gameObject.SetActive(false);
		
		//次へボタン
		nextButton.onClickListener += (GameObject obj) => 
		{
			// During a sequence this only requests a skip. Otherwise it clears isSkip, re-enters
			// motion and disables itself, then goes to the drop page on a win, to the party page
			// on a loss when isEventBtl is set, or calls listener.
			if(isMotion)
			{
				isSkip = true;
			}
			else
			{
				
				SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
				//次へ
				isSkip = false;			
				isMotion = true;
				nextButton.isEnabled = false;
				
				if(mResult.isWin)
				{
					StartCoroutine(this.ExecDropAnimaton());
				}
				else if(isEventBtl)
				{
					float time = 0;
					time = 0.3f;
					AddMoveTo(this.quest_result_obj,-1500,0,time,iTween.EaseType.linear);
					AddMoveTo(this.layer2_UIPanel,-1500,0,time,iTween.EaseType.linear);
					StartCoroutine(ExecResultParty());
				}
				else if(listener != null)
				{
					listener();
				}
			}
		};

		//OKボタン
		okButton.onClickListener += (GameObject obj) => 
		{
			// Final exit button: skip request during motion, otherwise plays the enter sound and
			// calls listener.
			if(isMotion)
			{
				isSkip = true;
			}
			else
			{
				SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
				if(listener != null)
				{
					listener();
				}
			}
		};


		//次へボタン
		Next_Button.onClickListener += (GameObject obj) => 
		{
			if(isMotion)
			{
				isSkip = true;
			}
			else
			{
				// Disabled before starting ExecResultParty so a second click cannot start it
				// again.
				Next_Button.isEnabled = false;
				
				SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
				

				if(isEventBtl)
				{
					StartCoroutine(ExecResultParty());
				}
				else if(listener != null)
				{
					listener();
				}
			}
		};
		//パーティOKボタン
		PartyOK_Button.onClickListener += (GameObject obj) => 
		{
			if(isMotion)
			{
				isSkip = true;
			}
			else
			{
				// Disabled before calling listener so the exit runs once.
				PartyOK_Button.isEnabled = false;

				if(listener != null)
				{
					listener();
				}
			}
		};


		// All four buttons start hidden; each sequence shows the one that applies when it ends.
		nextButton.gameObject.SetActive(false);
		okButton.gameObject.SetActive(false);
		Next_Button.gameObject.SetActive(false);
		PartyOK_Button.gameObject.SetActive(false);

		// drop_result
		// 宝箱と表示するアイテムを紐づける
		foreach(Transform tNode in this.tresureGrid.GetChildList())
		{
			// Child order of the two grids decides which item belongs to which chest.
			tresureList.Add(tNode.gameObject);
		}
		
		foreach(Transform tNode in this.itemGrid.GetChildList())
		{
			itemList.Add(tNode.gameObject);
		}
		
		if(mResult.isWin)
		{
			// Chests beyond the reward count are hidden with their items, e.g. five chests and
			// three rewards hide indexes 3 and 4.
			for(int i=0; i<tresureList.Count; i++)
			{
				if(i < mResult.tresureCnt)
				{
					// 宝箱に表示するアイテム用
					GetReward reward = tresureRewordList[i];
					
					// The item sprite takes the reward image's native size and is scaled to zero
					// until its chest reaches the reveal frame.
					Sprite rewardSprite = ItemUtil.GetRewardItemSprite(reward.kind, reward.item_id, true);
					UI2DSprite item_2d_sprite = itemList[i].GetComponent<UI2DSprite>();
					item_2d_sprite.width = (int)rewardSprite.rect.width;
					item_2d_sprite.height = (int)rewardSprite.rect.height;
					item_2d_sprite.sprite2D = rewardSprite;
					
					SetScale(itemList[i],0,0,0);
				}
				else 
				{
					tresureList[i].gameObject.SetActive(false);
					itemList[i].SetActive(false);
				}
			}
		}
		
		
		
		//初めは非表示
		drop_result_obj.SetActive(false);
		
		// Party page stays hidden until ExecResultParty.
		this.party_result_obj.SetActive(false);
		
		StartCoroutine(ExecAnimaton());
	}


	//演出
	private IEnumerator ExecAnimaton()
	{
		// Each step starts its tweens and then waits; once isSkip is set the waits are not taken,
		// so the following steps start in the same frame.
		float time = 0;
		Vector3 from = Vector3.zero,to = Vector3.zero;
		
		bool bLvUp = false;
		StartLilyAnimation();
		
		//ステージ表示直前
		time = 0.3f;
		if(!isSkip)
		yield return new WaitForSeconds(time);
		
		//ステージ表示
		time = 0.4f;
		if(!isSkip)
		yield return new WaitForSeconds(time);
		
		//リザルト
		time = 0.3f;
		// layer2 was pushed to +1500 in Init; this moves it back by -1500 to slide in.
		AddMoveTo(layer2_UIPanel,-1500,0,time,iTween.EaseType.linear);
		if(!isSkip)
		yield return new WaitForSeconds(time);
		
		//タイトル更新			
		time = 0.2f;
		from = new Vector3(0.5f,0.5f,1);
		to = new Vector3(1.2f,1.2f,1);
		SetScaleTween(titleSprite,from, to, time, UITweener.Style.Once);
		if(!isSkip)
		yield return new WaitForSeconds(time);
		
		time = 0.2f;
		from = new Vector3(1.2f,1.2f,1);
		to = new Vector3(1f,1f,1);
		SetScaleTween(titleSprite,from, to, time, UITweener.Style.Once);
		if(!isSkip)
		yield return new WaitForSeconds(time);
		
		//ランクバンザイ
		titleSprite.GetComponent<UISpriteAnimation>().enabled = true;
		titleSprite.GetComponent<UISpriteAnimation>().Play();		
		
		// Steps wait 0.2 s while each tween lasts 0.4 s, so consecutive reveals overlap.
		float step_time = 0.2f;
		
		time = 0.4f;
		//ステージタイトル
		foreach(UIWidget item in stageTitleObj.GetComponentsInChildren<UIWidget>())
		{
			SetAlphaTween(item, 0, 1,time,UITweener.Style.Once);
		}
		AddMoveTo(stageTitleObj,0,textMoveY,time,iTween.EaseType.linear);
		if(!isSkip)
		yield return new WaitForSeconds(step_time);
		
		//クリア時間(TIME)
		if(mResult.isWin)
		{
			// On a loss the time row is never revealed and keeps zero alpha.
			foreach(UIWidget item in timeObj.GetComponentsInChildren<UIWidget>())
			{
				// Child widgets named exactly "MSprite" are the headings, revealed first; "VLabel"
				// values follow after the exp bar.
				if(item.name == "MSprite")
				{
					SetAlphaTween(item, 0, 1,time,UITweener.Style.Once);
					AddMoveTo(item.gameObject,0,textMoveY,time,iTween.EaseType.linear);
				}
			}
			if(!isSkip)
			yield return new WaitForSeconds(step_time);
		}
		//獲得メダル(GET MONEY)
		foreach(UIWidget item in moneyObj.GetComponentsInChildren<UIWidget>())
		{
			if(item.name == "MSprite")
			{
				SetAlphaTween(item, 0, 1,time,UITweener.Style.Once);
				AddMoveTo(item.gameObject,0,textMoveY,time,iTween.EaseType.linear);
			}
		}
		if(!isSkip)
		yield return new WaitForSeconds(step_time);
		//獲得経験値(GET EXP)
		foreach(UIWidget item in expObj.GetComponentsInChildren<UIWidget>())
		{
			if(item.name == "MSprite")
			{
				SetAlphaTween(item, 0, 1,time,UITweener.Style.Once);
				AddMoveTo(item.gameObject,0,textMoveY,time,iTween.EaseType.linear);
			}
		}
		if(!isSkip)
		yield return new WaitForSeconds(step_time);
		//経験値ゲージ
		foreach(UIWidget item in expBarObj.GetComponentsInChildren<UIWidget>())
		{
			SetAlphaTween(item, 0, 1,time,UITweener.Style.Once);
		}
		AddMoveTo(expBarObj,0,textMoveY,time,iTween.EaseType.linear);
		if(!isSkip)
		yield return new WaitForSeconds(step_time);
		//クリア時間（クリアタイム数）
		if(mResult.isWin)
		{
			foreach(UIWidget item in timeObj.GetComponentsInChildren<UIWidget>())
			{
				if(item.name == "VLabel")
				{
					SetAlphaTween(item, 0, 1,time,UITweener.Style.Once);
					AddMoveTo(item.gameObject,0,textMoveY,time,iTween.EaseType.linear);
					// Counts the time label up while it fades in.
					StartCoroutine(ShowDrumrollTimeText(item as UILabel, mResult.clearTime,time));
				}
			}
			if(!isSkip)
			yield return new WaitForSeconds(step_time);
		}
		//獲得メダル
		foreach(UIWidget item in moneyObj.GetComponentsInChildren<UIWidget>())
		{
			if(item.name == "VLabel")
			{
				SetAlphaTween(item, 0, 1,time,UITweener.Style.Once);
				AddMoveTo(item.gameObject,0,textMoveY,time,iTween.EaseType.linear);
				StartCoroutine(ShowDrumrollText(item as UILabel,mResult.money,time));
			}
		}
		if(!isSkip)
		yield return new WaitForSeconds(step_time);
		//獲得経験値
		foreach(UIWidget item in expObj.GetComponentsInChildren<UIWidget>())
		{
			if(item.name == "VLabel")
			{
				SetAlphaTween(item, 0, 1,time,UITweener.Style.Once);
				AddMoveTo(item.gameObject,0,textMoveY,time,iTween.EaseType.linear);
				StartCoroutine(ShowDrumrollText(item as UILabel,mResult.exp,time));
			}
		}
		if(!isSkip)
		yield return new WaitForSeconds(step_time);
		//経験値ゲージ
		time = 1;
		// The gained exp is spread over 20 steps of exp/20. For exp 105 each step adds 5, and the
		// last step adds the remainder, which by then is 10, so the total is 105.
		int fps = 20;
		bool level_up_flg = false;
		expBarSprite.fillAmount = 0;
		float per = (float)mResult.before_user_exp/mResult.before_user_need_exp;
		float tmp_per = per;
		int add_exp = (int)mResult.exp/fps;
		int tmp_exp = mResult.before_user_exp;
		int lvup_count = 0;
		int nokori = mResult.exp;
		if(mResult.exp > 0)
		{
			SoundManager.Instance.PlaySELoop(SoundDefine.SE_LEVEL_GAGE);
		}	
		for(int i = 0; i < fps; ++i)
		{
			if(i == fps - 1)
				tmp_exp += nokori;
			else
				tmp_exp += add_exp;

			nokori = nokori - add_exp;

			if(nokori < 0){
				nokori = 0;
			}
			// The ratio uses the requirement for the starting level plus the level-ups counted so
			// far.
			tmp_per = (float)tmp_exp/NHSingletonMonoBehaviour<DataManager>.Instance.GetMUserStatus(mResult.before_user_level + lvup_count).exp;
			
			if(tmp_per >= 1) {
				tmp_per = 1;
			}
			
			expBarSprite.fillAmount = tmp_per;
			
			// On a full bar the loop sound stops, the level-up effect plays for 1.3 s, and that
			// level's requirement is subtracted, e.g. 130 of 120 carries 10 into the next level,
			// drawn from the next step.
			if(tmp_per == 1)
			{
				SoundManager.Instance.StopLoopSE();
				//lvUp
				lvUpAnim.GoToAndPlay(0);
				SoundManager.Instance.PlaySE(SoundDefine.SE_LV_UP);
				if(!isSkip)
				yield return new WaitForSeconds(1.3f);
				
				SoundManager.Instance.PlaySELoop(SoundDefine.SE_LEVEL_GAGE);

				tmp_exp -= NHSingletonMonoBehaviour<DataManager>.Instance.GetMUserStatus(mResult.before_user_level + lvup_count).exp;
				lvup_count ++;
				expBarSprite.fillAmount = 0f;
			}
			if(!isSkip)
			yield return new WaitForSeconds(time / fps);
		}
		SoundManager.Instance.StopLoopSE();
		
		if(mResult.isWin)
		{
			//ランク
			time = 0.2f;
			from = new Vector3(2,2,1);
			to = new Vector3(0.9f,0.9f,1);
			SetScaleTween(rankSprite,from, to, time, UITweener.Style.Once);
			SetAlphaTween(rankSprite, 0.5f, 1,time,UITweener.Style.Once);
			// Plays the sound for the computed rank; the four constants cover every value Rank
			// assigns.
			switch(mRank.rank)
			{
			case (int)Rank.S:
				SoundManager.Instance.PlaySE(SoundDefine.SE_RANK_S);
				break;
			case (int)Rank.A:
				SoundManager.Instance.PlaySE(SoundDefine.SE_RANK_A);
				break;
			case (int)Rank.B:
				SoundManager.Instance.PlaySE(SoundDefine.SE_RANK_B);
				break;
			case (int)Rank.C:
				SoundManager.Instance.PlaySE(SoundDefine.SE_RANK_C);
				break;
			}
			if(!isSkip)
			yield return new WaitForSeconds(time);
			
			time = 0.1f;
			from = new Vector3(0.9f,0.9f,1);
			to = new Vector3(1f,1f,1);
			SetScaleTween(rankSprite,from, to,time, UITweener.Style.Once);
			if(!isSkip)
			yield return new WaitForSeconds(time);
			
			// Under 241 seconds means rank S, A or B, all of which carry a money bonus; rank C
			// skips the bubble.
			if(mResult.clearTime < 241)
			{
				//メダルボーナス
				time = 0.3f;
				from = new Vector3(0,0,1);
				to = new Vector3(1.2f,1.2f,1);
				hukidashi.SetActive(true);
				
				moneyBonusMLabel.enabled = false;
				SetScaleTween(hukidashiSprite,from, to, time, UITweener.Style.Once);
				if(!isSkip)
				yield return new WaitForSeconds(time);
				
				time = 0.1f;
				from = new Vector3(1.2f,1.2f,1);
				to = new Vector3(1f,1f,1);
				SetScaleTween(hukidashiSprite,from, to, time, UITweener.Style.Once);
				if(!isSkip)
				yield return new WaitForSeconds(time);
				
				time = 0.4f;
				moneyBonusMLabel.enabled = true;
				moneyBonusObj.SetActive(true);
				// The money row is swapped for the bonus row, which starts from the displayed
				// money text and counts from pQuest.money up to pQuest.money plus add_money.
				moneyObj.SetActive(false);
				moneyBonusVLabel.text = moneyVLabel.text;
				StartCoroutine(ShowDrumrollAddText(moneyBonusVLabel,(int)mResult.pQuest.money,mRank.add_money,time));
				
				//ゆれ
				time = 0.025f;
				// Three shake cycles of 0, 5, 0, -5, 0 degrees at 0.025 s per move, about 0.3 s in
				// all.
				for(int i = 0;i < 3;i++)
				{
					from = new Vector3(0,0,0);
					to = new Vector3(0,0,5);
					SetRotateTween(hukidashi, from, to, time, UITweener.Style.Once);
					if(!isSkip)
					yield return new WaitForSeconds(time);
					
					from = new Vector3(0,0,5);
					to = new Vector3(0,0,0);
					SetRotateTween(hukidashi, from, to, time, UITweener.Style.Once);
					if(!isSkip)
					yield return new WaitForSeconds(time);
					
					from = new Vector3(0,0,0);
					to = new Vector3(0,0,-5);
					SetRotateTween(hukidashi, from, to, time, UITweener.Style.Once);
					if(!isSkip)
					yield return new WaitForSeconds(time);
					
					from = new Vector3(0,0,-5);
					to = new Vector3(0,0,0);
					SetRotateTween(hukidashi, from, to, time, UITweener.Style.Once);
					if(!isSkip)
					yield return new WaitForSeconds(time);
				}
			}
		}
		else
		{
			// A loss shows only the retire mark instead of rank and bonus.
			retireSprite.gameObject.SetActive(true);
		}
		
		
		//終わり
		
		//レベルアップ
		if(bLvUp)
		{
			GetRewardPopUpEntity levelUpState = CreateLvUpPopup();
			levelUpState.InitPlLvUp();
		}
		
		
		// Showing nextButton and clearing isMotion makes its next click advance instead of skip.
		nextButton.gameObject.SetActive(true);
		isMotion = false;
		if(!isSkip)
		yield break;
	}
	
	/// <summary>
	/// 宝箱演出
	/// </summary>
	/// <returns>The drop animaton.</returns>
	private IEnumerator ExecDropAnimaton()
	{
		// Slides the first page off and the drop page in together, then opens chests and shows
		// popups in a fixed order.
		float time = 0;
		
		// とりあえず全部隠す
		time = 0.3f;
		AddMoveTo(quest_result_obj,-1500,0,time,iTween.EaseType.linear);
		AddMoveTo(layer2_UIPanel,-1500,0,time,iTween.EaseType.linear);
		
		// Activated before the move so it slides in with the other drop widgets.
		drop_result_obj.SetActive(true);
		
		AddMoveTo(drop_result_obj,-1500,0,time,iTween.EaseType.linear);
		
		AddMoveTo(drop_layer3_UIPanel,-1500,0,time,iTween.EaseType.linear);
		AddMoveTo(bg2,-1500,0,time,iTween.EaseType.linear);
		AddMoveTo(tresureGrid.gameObject,-1500,0,time,iTween.EaseType.linear);
		
		if(!isSkip) 
			yield return new WaitForSeconds(time);
		
		// anim_opem_count counts chests that reached the reveal frame and indexes itemList, so
		// items are revealed in arrival order; anim_end_count counts finished chest animations.
		int anim_opem_count = 0;
		int anim_end_count = 0;
		// 宝箱だけ表示する
		// 0.25秒間隔で宝箱エフェクト起動
		for(int i=0; i<mResult.tresureCnt; i++)
		{
			// Only the first chest plays the open sound.
			if(i == 0){	//宝箱1個目のの時しか鳴らさない
				SoundManager.Instance.PlaySE(SoundDefine.SE_TRESURE_OPEN);
			}
			GameObject tresure = tresureList[i];
			UI2DSprite itemSprite = itemList[i].GetComponent<UI2DSprite>();
			
			AfterEffectAnimation anim = tresure.GetComponent<AfterEffectAnimation>();
			
			//アイテム表示タイミング
			anim.OnEnterFrame = (index) => {
				// Frame 14 of the chest animation is where the item pops out.
				if (index == 14) {
					SoundManager.Instance.PlaySE(SoundDefine.SE_TRESURE_ITEM);
					StartCoroutine(ShowItemAnimation(itemList[anim_opem_count].GetComponent<UI2DSprite>()));
					anim_opem_count++;
				}
			};
			
			//終了
			anim.OnAnimationComplete = () => {
				//停止用
				anim_end_count++;	
			};			
			//開始
			anim.Play();
			
			// The 0.25 s stagger between chests is not removed by isSkip.
			yield return new WaitForSeconds(0.25f);
		}
		
		//アニメーションの終了待ち
		while(anim_end_count != mResult.tresureCnt)
		{
			// Waits until every started chest has reported completion; with zero rewards the wait
			// ends at once.
			yield return null;
		}
		
		// 順番にポップアップ出すのでループ内でポップアップ出して終わるまで待機
		foreach (GetReward reward in tresureRewordList)
		{
			// CreateRewardPopup sets isPopUp and the popup's OK clears it, so each popup waits for
			// the one before it to close.
			while (isPopUp)
			{
				yield return null;
			}
			
			// Only point, friend point and medal rewards from chests get a popup; other kinds are
			// shown only through the chest item.
			if(reward.kind == (int)RewardKind.POINT ||reward.kind == (int)RewardKind.FRIENDPOINT ||reward.kind == (int)RewardKind.MEDAL){
				GetRewardPopUpEntity rewardpopEntity = CreateRewardPopup();
				rewardpopEntity.Init(reward);
			}
		}
		while (isPopUp)
		{
			yield return null;
		}
		
		// Every area reward gets a popup, whatever its kind.
		foreach (GetReward reward in areaRewordList)
		{
			while (isPopUp)
			{
				yield return null;
			}
			GetRewardPopUpEntity rewardpopEntity = CreateRewardPopup();
			rewardpopEntity.Init(reward);
		}
		
		while (isPopUp)
		{
			yield return null;
		}
		
		//年号獲得
		if(NHSingletonMonoBehaviour<DataManager>.Instance.battleWinDto.ret_next_diff > 0){
			// A positive ret_next_diff gets its own popup built with InitDiffType.
			GetRewardPopUpEntity rewardpopEntity = CreateRewardPopup();
			rewardpopEntity.InitDiffType(NHSingletonMonoBehaviour<DataManager>.Instance.battleWinDto.ret_next_diff);
		}
		while (isPopUp)
		{
			yield return null;	
		}
		
		//漫画ボーナス獲得
		List<int> comicNoPopupList= ComicUtil.GetComicPopupNumList();
		// One popup for each number ComicUtil returns, in list order.
		foreach(int bookNo in comicNoPopupList)
		{
			while (isPopUp)
			{
				yield return null;
			}
			GetRewardPopUpEntity rewardpopEntity = CreateRewardPopup();
			rewardpopEntity.InitComic(bookNo);
		}
		while (isPopUp)
		{
			yield return null;
		}
		
		// After the last popup closes, isEventBtl picks which single button appears.
		isMotion = false;
		
		if(isEventBtl)
		{
			Next_Button.gameObject.SetActive(true);
			okButton.gameObject.SetActive(false);
		}
		else
		{
			okButton.gameObject.SetActive(true);
			Next_Button.gameObject.SetActive(false);
		}
		
		if(!isSkip)
		yield return null;
	}

	//アイテム演出
	private IEnumerator ShowItemAnimation(UI2DSprite itemSprite)
	{
		// Pops the item from 0.5 to full scale with alpha 0.5 to 1, then shrinks it back to 0.5;
		// isSkip does not shorten it.
		float time = 0;
		Vector3 from = Vector3.zero,to = Vector3.zero;
		
		time = 0.1f;
		from = new Vector3(0.5f,0.5f,1);
		to = new Vector3(1f,1f,1);
		SetScaleTween(itemSprite,from, to, time, UITweener.Style.Once);
		SetAlphaTween(itemSprite, 0.5f, 1,time,UITweener.Style.Once);
		yield return new WaitForSeconds(time);
		
		time = 0.1f;
		from = new Vector3(1f,1f,1);
		to = new Vector3(0.5f,0.5f,1);
		SetScaleTween(itemSprite,from, to, time, UITweener.Style.Once);
		yield return new WaitForSeconds(time);
	}
	
	//ドラムロール風演出
	private IEnumerator ShowDrumrollText(UILabel label,int num,float time)
	{
		// Adds num/20 each step and forces the exact value on the last, e.g. 1234 shows 61, 122,
		// up to 1159, then "1,234" through the "#,0" format.
		int fps = 20;
		int tmp_num = 0;
		for(int i = 0; i < fps; ++i)
		{
			tmp_num += (int)num/fps;
			if(i == fps - 1){
				tmp_num = num;
			}
			label.text = tmp_num.ToString("#,0");
			if(!isSkip)
				yield return new WaitForSeconds(time / fps);
		}
	}
	
	//ドラムロール風演出
	private IEnumerator ShowDrumrollAddText(UILabel label,int base_num,int num,float time)
	{
		// Counts like ShowDrumrollText but adds base_num to each shown value, then bumps the
		// label's parent up and back down by textMoveY, 0.1 s each, without skipping.
		int fps = 20;
		int tmp_num = 0;
		for(int i = 0; i < fps; ++i)
		{
			tmp_num += (int)num/fps;
			if(i == fps - 1){
				tmp_num = num;
			}
			
			label.text = (base_num+tmp_num).ToString("#,0");
			
			if(!isSkip)
				yield return new WaitForSeconds(time / fps);
		}
		time = 0.1f;
		AddMoveTo(label.transform.parent.gameObject,0,textMoveY,time,iTween.EaseType.linear);
		yield return new WaitForSeconds(time);
		
		AddMoveTo(label.transform.parent.gameObject,0,-textMoveY,time,iTween.EaseType.linear);
		yield return new WaitForSeconds(time);
	}
	
	//ドラムロール風演出
	private IEnumerator ShowDrumrollTimeText(UILabel label,int num,float time)
	{
		// Formats the counted seconds as HH:MM:SS, e.g. 3725 shows 01:02:05; it writes to
		// timeVLabel, not to the label argument.
		int fps = 20;
		int tmp_num = 0;
		
		for(int i = 0; i < fps; ++i)
		{
			tmp_num += (int)num/fps;
			if(i == fps - 1){
				tmp_num = num;
			}
			
			//時間表示
			int hour = (int)tmp_num/60/60;
			int minite = (int)tmp_num/60%60;
			int second = tmp_num%60;
			
			string hour_str = hour.ToString("D2");
			string minite_str = minite.ToString("D2");
			string second_str = second.ToString("D2");
			
			timeVLabel.text = hour_str + ":" + minite_str + ":" + second_str;
			if(!isSkip)
				yield return new WaitForSeconds(time / fps);
		}
	}
	
	
	/// <summary>
	/// Clear time up to 120 s is S, up to 180 s A, up to 240 s B, otherwise C; each rank sets its
	/// sprite name, multiplier and extra money.
	/// </summary>
	private class Rank
	{
		public const int S = 1;
		public const int A = 2;
		public const int B = 3;
		public const int C = 4;

		public int rank;
		public string spriteName;
		public float add_bonus;
		public int add_money;		
		public Rank(Result result)
		{
			// S
			if(result.clearTime <= 120 ){ // 2 min
				rank = S;
				spriteName = "RANK S";
				add_bonus = 1.5f;
				// Extra money is a truncated share of result.money, e.g. 1001 gives 500 for rank
				// S.
				add_money = (int)(result.money * 0.5f);
			}else if(result.clearTime <= 180){// 3 min
				rank = A;
				spriteName = "RANK A";
				add_bonus = 1.3f;
				add_money = (int)(result.money * 0.3f);
			}else if(result.clearTime <= 240){// 4 min
				rank = B;
				spriteName = "RANK B";
				add_bonus = 1.1f;
				add_money = (int)(result.money * 0.1f);
			}else{
				rank = C;
				spriteName = "RANK C";
				add_bonus = 1f;
				add_money = 0;

			}
		}		
	}

	/// <summary>
	/// Called when the user leaves the result screen through any of the exit paths.
	/// </summary>
	public delegate void MotionEndListener ();

	#region アフターエフェクト時間制御

	private System.Collections.IEnumerator ExecResultParty()
	{
		// Clears isMotion before any wait, so the party buttons respond at once; party icons slide
		// by -1500 while the drop page moves further to -3000.
		isMotion = false;
		float time;
		time = 0.3f;
		this.PartyOK_Button.gameObject.SetActive(true);
		okButton.gameObject.SetActive(true);
		
		party_result_obj.SetActive(true);

		BattleResultParty partyEntity = this.party_result_obj.GetComponent<BattleResultParty>();
		partyEntity.SetUpPartyIcon();
		AddMoveTo( partyEntity.partyEntityList.gameObject, -1500, 0, time, iTween.EaseType.linear);
		AddMoveTo(drop_result_obj, -3000, 0 ,time , iTween.EaseType.linear);
		AddMoveTo(drop_layer3_UIPanel, -3000, 0 ,time , iTween.EaseType.linear);
		AddMoveTo(bg2, -3000, 0 ,time , iTween.EaseType.linear);
		AddMoveTo(tresureGrid.gameObject, -3000, 0 ,time , iTween.EaseType.linear);

		if(!isSkip)
			yield return new WaitForSeconds(time);
	}

	private void StartLilyAnimation()
	{
		liliyAnim.GoToAndPlay(0);
		// The completion handler replays from frame 21, so after the first run only that later
		// part loops.
		liliyAnim.OnAnimationComplete = delegate()
		{
			liliyAnim.GoToAndPlay(21);
		};
	}
	#endregion

	#region ポップアップ

	/// <summary>
	/// Instantiates the popup under this object and sets isPopUp, which holds ExecDropAnimaton's
	/// wait loops until OK destroys the popup and clears the flag.
	/// </summary>
	private GetRewardPopUpEntity CreateRewardPopup()
	{
		GameObject popup = this.CreateGameObject( getRewardPopUp, this.gameObject );
		GetRewardPopUpEntity entity = popup.GetComponent<GetRewardPopUpEntity>();
		SoundManager.Instance.PlaySE( SoundDefine.SE_UNIT_GET );
		entity.okButton.onClickListener += (GameObject obj) =>
		{
			SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
			Destroy( popup );
			isPopUp = false;
		};
		isPopUp = true;
		return entity;
	}

	private GetRewardPopUpEntity CreateLvUpPopup()
	{
		GameObject popup = this.CreateGameObject( getRewardPopUp, this.gameObject );
		// Raises the depth of the popup's three named child cameras to 10 and 11 so it draws above
		// the result screen; each child must exist under exactly these names.
		popup.gameObject.transform.FindChild("Layer1(NGUI)").gameObject.GetComponent<Camera>().depth = 10f;
		popup.gameObject.transform.FindChild("Layer2(AE)").gameObject.GetComponent<Camera>().depth = 11f;
		popup.gameObject.transform.FindChild("Layer2(Spine)").gameObject.GetComponent<Camera>().depth = 11f;
		GetRewardPopUpEntity entity = popup.GetComponent<GetRewardPopUpEntity>();
		SoundManager.Instance.PlaySE( SoundDefine.SE_UNIT_GET );
		entity.okButton.onClickListener += (GameObject obj) =>
		{
			SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
			Destroy( popup );
			isPopUp = false;
		};
		isPopUp = true;
		return entity;
	}

	#endregion
}
