/*
 * Plays the quest-clear result animation. Show writes the labels, pushes the window 1500 to the
 * side, moves each element down by textMoveY at zero alpha, and starts a coroutine that slides and
 * fades them back in turn. Money and experience count up through ShowDrumrollText. The level bar
 * fills in 20 steps with level-up flashes, and the back button reappears only after the whole
 * sequence ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using NorveRio;

public class ResultPopUpEntity : NHGameObject {
	public UIButton backButton;
	public UILabel questNameLabel;
	public UILabel clearTimeMLabel;
	public UILabel clearTimeVLabel;
	public UILabel getJennyMLabel;
	public UILabel getJennyVLabel;
	public UILabel getExpMLabel;
	public UILabel getExpVLabel;

	public GameObject window;
	public UISprite titleSprite;
	public UISprite levelBarSprite;
	public UISprite levelBarBaseSprite;
	public UISprite levelUpSprite;

	public UISprite rankMSprite;
	public UISprite rankVSprite;

	public UIGrid tresureGrid;

	public GameObject tresureBox;
	public GameObject diamondPrefab;

	public GameObject lightPrefab;

	/////////////////////
	private Result mResult;

	public GameObject curtinDirectionEntityPrefab;
	private CurtinDirection curtinDirectionEntity;
	//////////////////////////////////////////////
	private float textMoveY = 10f;
	

	// Use this for initialization
	private void Start () {
		curtinDirectionEntity = CreateGameObject(curtinDirectionEntityPrefab, this.gameObject).GetComponent<CurtinDirection>();
		curtinDirectionEntity.Close();
	}
	
	// Update is called once per frame
	private void Update () {
	
	}

	////////////////////////////////////////
	public void Show(Result result) {
		mResult = result;

		AddPositionX(window, 1500f, true);
		titleSprite.alpha = 0f;

		questNameLabel.text = mResult.questName;
		AddPositionY(questNameLabel.gameObject, -textMoveY, true);
		questNameLabel.alpha = 0f;

		AddPositionY(clearTimeMLabel.gameObject, -textMoveY, true);
		clearTimeMLabel.alpha = 0f;

		// clearTime is split into two-digit minutes and seconds, so 125 gives "02:05"; more than
		// 99 minutes prints more digits.
		int min = mResult.clearTime / 60;
		int sec = mResult.clearTime % 60;

		string minStr = min.ToString("D2");
		string secStr = sec.ToString("D2");

		clearTimeVLabel.text = minStr + ":" + secStr;
		AddPositionY(clearTimeVLabel.gameObject, -textMoveY, true);
		clearTimeVLabel.alpha = 0f;
		
		AddPositionY(getJennyMLabel.gameObject, -textMoveY, true);
		getJennyMLabel.alpha = 0f;

		getJennyVLabel.text = mResult.money.ToString();
		AddPositionY(getJennyVLabel.gameObject, -textMoveY, true);
		getJennyVLabel.alpha = 0f;

		AddPositionY(getExpMLabel.gameObject, -textMoveY, true);
		getExpMLabel.alpha = 0f;

		getExpVLabel.text = mResult.exp.ToString();
		AddPositionY(getExpVLabel.gameObject, -textMoveY, true);
		getExpVLabel.alpha = 0f;

		levelBarSprite.fillAmount = 0f;
		AddPositionY(levelBarBaseSprite.gameObject, -textMoveY, true);
		levelBarBaseSprite.alpha = 0f;

		levelUpSprite.alpha = 0f;
		AddPositionY(levelUpSprite.gameObject, -textMoveY, true);

		rankMSprite.alpha = 0f;
		AddPositionY(rankMSprite.gameObject, -textMoveY, true);

		rankVSprite.alpha = 0f;
		
		// The back button stays hidden until the last step of ExecAnimaton turns it back on.
		backButton.gameObject.SetActive(false);
		
		StartCoroutine(ExecAnimaton());
	}
	////////////////////////////////////////

	/////////////////////////////////////////////
	private IEnumerator ExecAnimaton() {
		// The BGM is lowered to 0.75 for the sequence.
		SoundManager.Instance.SetTmpVolumeBGM(0.75f);
		
		float time = 0.4f;
		SetMoveTo(window, 0f, 0f, time, iTween.EaseType.easeInCirc);
		// Waiting for each tween's own duration makes each step start only after the previous one
		// has finished.
		yield return new WaitForSeconds(time);

		time = 0.3f;
		SetAlphaTween(titleSprite, 0f, 1f, time, UITweener.Style.Once);
		yield return new WaitForSeconds(time);

		time = 0.2f;
		AddMoveTo(questNameLabel.gameObject, 0f, textMoveY, time, iTween.EaseType.linear);
		SetAlphaTween(questNameLabel, 0f, 1f, time, UITweener.Style.Once);
		yield return new WaitForSeconds(time);

		AddMoveTo(clearTimeMLabel.gameObject, 0f, textMoveY, time, iTween.EaseType.linear);
		SetAlphaTween(clearTimeMLabel, 0f, 1f, time, UITweener.Style.Once);
		yield return new WaitForSeconds(time);

		AddMoveTo(getJennyMLabel.gameObject, 0f, textMoveY, time, iTween.EaseType.linear);
		SetAlphaTween(getJennyMLabel, 0f, 1f, time, UITweener.Style.Once);
		yield return new WaitForSeconds(time);

		AddMoveTo(getExpMLabel.gameObject, 0f, textMoveY, time, iTween.EaseType.linear);
		SetAlphaTween(getExpMLabel, 0f, 1f, time, UITweener.Style.Once);
		yield return new WaitForSeconds(time);

		AddMoveTo(levelBarBaseSprite.gameObject, 0f, textMoveY, time, iTween.EaseType.linear);
		SetAlphaTween(levelBarBaseSprite, 0f, 1f, time, UITweener.Style.Once);
		yield return new WaitForSeconds(time);

		
		// The value labels appear only after every caption and the level bar base, so captions are
		// revealed first and values second.
		AddMoveTo(clearTimeVLabel.gameObject, 0f, textMoveY, time, iTween.EaseType.linear);
		SetAlphaTween(clearTimeVLabel, 0f, 1f, time, UITweener.Style.Once);
		yield return new WaitForSeconds(time);


		AddMoveTo(getJennyVLabel.gameObject, 0f, textMoveY, time, iTween.EaseType.linear);
		SetAlphaTween(getJennyVLabel, 0f, 1f, time, UITweener.Style.Once);

		// The count-up runs alongside the slide and fade, over the same duration.
		StartCoroutine(ShowDrumrollText(getJennyVLabel, mResult.money, time));

		yield return new WaitForSeconds(time);

		AddMoveTo(getExpVLabel.gameObject, 0f, textMoveY, time, iTween.EaseType.linear);
		SetAlphaTween(getExpVLabel, 0f, 1f, time, UITweener.Style.Once);

		StartCoroutine(ShowDrumrollText(getExpVLabel, mResult.exp, time));

		yield return new WaitForSeconds(time);
		
		//-------------------------------------------------------------------
		time = 1f;

		// The bar gains experience in 20 steps. Each step's fill is tmp_exp divided by the
		// requirement of the level currently being filled.
		int fps = 20;
		bool level_up_flg = false;
		levelBarSprite.fillAmount = 0f;
		float per = (float)mResult.before_user_exp / mResult.before_user_need_exp;
		float tmp_per = per;

		// Integer division holds the remainder back until the last step. With exp 45, add_exp is
		// 2, so 19 steps add 38, nokori is 7, and the final step adds those 7 for 45 in total.
		int add_exp = mResult.exp / fps;
		int tmp_exp = mResult.before_user_exp;
		int lvup_count = 0;

		int nokori = mResult.exp;

		SoundManager.Instance.PlaySELoop(SoundDefine.SE_LEVEL_GAGE);

		for(int i=0; i<fps; i++) {
			if(i == fps-1) {
				tmp_exp += nokori;
			}
			else {
				tmp_exp += add_exp;
			}
			nokori -= add_exp;
			if(nokori < 0) {
				nokori = 0;
			}

			// Adding lvup_count to the starting level makes each level-up measure against the next
			// level's requirement.
			tmp_per = (float)tmp_exp / DataManager.Instance.GetMUserStatus(mResult.before_user_level+lvup_count).exp;
			
			// Clamping at 1 makes the exact == 1f test below reliable. With 80 of 100 and a step
			// adding 30, tmp_exp is 110, the fill clamps to 1, the level-up runs, tmp_exp drops to
			// 10 and the bar restarts from 0.
			if(tmp_per >= 1f) {
				tmp_per = 1f;
			}

			levelBarSprite.fillAmount = tmp_per;

			// Only one level-up is handled per step; if the carried exp still exceeds the next
			// requirement, it clamps again on the next step.
			if(tmp_per == 1f) {
				SoundManager.Instance.StopLoopSE();

				time = 0.3f;
				AddMoveTo(levelUpSprite.gameObject, 0f, textMoveY, time, iTween.EaseType.linear);
				SetAlphaTween(levelUpSprite, 0f, 1f, time, UITweener.Style.Once);

				SoundManager.Instance.PlaySE(SoundDefine.SE_LV_UP);

				time = 0.4f;
				yield return new WaitForSeconds(time);

				time = 0.3f;
				AddMoveTo(levelUpSprite.gameObject, 0f, textMoveY, time, iTween.EaseType.linear);
				SetAlphaTween(levelUpSprite, 1f, 0f, time, UITweener.Style.Once);
				yield return new WaitForSeconds(0.6f);

				SoundManager.Instance.PlaySELoop(SoundDefine.SE_LEVEL_GAGE);

				tmp_exp -= DataManager.Instance.GetMUserStatus(mResult.before_user_level+lvup_count).exp;
				lvup_count ++;
				levelBarSprite.fillAmount = 0f;
			}

			// After a level-up, time is still 0.3, so the remaining steps wait 0.3/20 = 0.015 s
			// instead of 1/20 = 0.05 s.
			yield return new WaitForSeconds(time/fps);
		}
		//--------------------------------------------------------------------
		SoundManager.Instance.StopLoopSE();

		time = 0.4f;
		AddMoveTo(rankMSprite.gameObject, 0f, textMoveY, time, iTween.EaseType.linear);
		SetAlphaTween(rankMSprite, 0f, 1f, time, UITweener.Style.Once);
		yield return new WaitForSeconds(time);

		time = 0.2f;
		SetAlphaTween(rankVSprite, 0.5f, 1f, time, UITweener.Style.Once);
		yield return new WaitForSeconds(time);


		time = 1f;

		yield return new WaitForSeconds(time);

		backButton.gameObject.SetActive(true);
	}

	private IEnumerator ShowDrumrollText(UILabel label, int num, float time) {
		int fps = 20;
		int tmp_num = 0;

		for(int i=0; i<fps; i++) {
			// Each step adds num/20 and the last step sets num exactly, so 45 shows 2, 4, ... 38
			// and then 45.
			tmp_num += num / fps;
			if(i == fps-1) {
				tmp_num = num;
			}
			label.text = tmp_num.ToString("#,0");
			yield return new WaitForSeconds(time/fps);
		}
	}
}
