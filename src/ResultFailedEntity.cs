/*
 * Shows a failed-quest result. Init spawns and plays the failure animation, fills the money,
 * experience, treasure and held-diamond labels, and hides the panel; when the animation completes,
 * the panel appears and the losing BGM starts. ShowResult instead shows the panel after one
 * second, and OpenCurtin hides it and destroys this object.
 */
using UnityEngine;
using System.Collections;

using NorveRio;

public class ResultFailedEntity : NHGameObject {
	public GameObject ResultPanel;

	public UIButton retireButton;
	public UIButton shopButton;
	public UIButton continueButton;
	
	public UILabel getMoneyVLabel;
	public UILabel getExpVLabel;
	public UILabel getTresureVLabel;
	public UILabel needDiaLabel;
	public UILabel haveDiaVLabel;

	public GameObject AEQuestFailed;

	private AfterEffectAnimation anim;

	/////////////////////////////
	private Result mResult;

	/////////////////////////////
	public void Init(Result result) {
		anim = CreateGameObject(AEQuestFailed, this.gameObject).GetComponent<AfterEffectAnimation>();
		anim.Play();

		anim.OnAnimationComplete += delegate(){
			ResultPanel.SetActive(true);
			BGMUtil.PlayBGMForContent(SoundDefine.BGM_RESULT_LOSE);
		};

		// The "#,0" format adds group separators, so 12345 shows as "12,345".
		getMoneyVLabel.text = result.money.ToString("#,0");
		getExpVLabel.text = result.exp.ToString("#,0");
		getTresureVLabel.text = result.tresureCnt.ToString();
		haveDiaVLabel.text = DataManager.Instance.GetTUser().GetHaveDiaNum().ToString();
		
		ResultPanel.SetActive(false);
	}

	public void ShowResult() {
		StartCoroutine(ExecAnimation());
	}

	private IEnumerator ExecAnimation() {
		yield return new WaitForSeconds(1f);
		ResultPanel.SetActive(true);
	}

	public void OpenCurtin() {
		ResultPanel.SetActive(false);
		Destroy(this.gameObject);
	}
}
