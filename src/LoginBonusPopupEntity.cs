/*
 * Runs a login bonus popup. Show waits one frame, scales the "Panel/Popup" child to full size over
 * scale_duration, and hooks the yes button to play the cancel sound and call Hide. Hide disables
 * the button, shrinks the child back to zero, resets the DataManager login_result to None, and
 * destroys the object once the shrink time has passed. The setters only copy text or counts into
 * the labels.
 */
using UnityEngine;

public class LoginBonusPopupEntity : NorveRio.NHGameObject
{

	[System.NonSerialized]
	public GameObject current;

	//ボタン
	public UIButton yesButton;

	//背景
	public UILabel titleLabel;

	public UILabel detailLabel;

	//ログイン回数
	public UILabel loginCountlLabel;
	public UILabel loginTotalLabel;

	//報酬
	public UILabel rewardLabel;

	//移動ツイーン
	TweenScale tween;

	float scale_delay = 0.2f;
	float scale_duration = 0.2f;

	public void Show () {
		StartCoroutine( PlayOpenTween() );
		yesButton.onClickListener += obj => {
			SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
			Hide();
		};
	}
	System.Collections.IEnumerator PlayOpenTween()
	{
		yield return null;
		
		GameObject popup = FindChildTransform( gameObject, "Panel/Popup" );
		SetScaleTo( popup, 1.0f, 1.0f, 1.0f, scale_duration, iTween.EaseType.linear );
	}
	public void Hide () {
		
		yesButton.isEnabled = false;
		
		GameObject target = FindChildTransform( gameObject, "Panel/Popup" );
		SetScaleTo( target, 0.0f, 0.0f, 0.0f, scale_duration, iTween.EaseType.linear );
		NHSingletonMonoBehaviour<DataManager>.Instance.login_result = Common.Enum.NextEvent.None;
		// Delaying destruction by scale_duration lets the shrink tween finish before the object
		// disappears.
		Destroy(gameObject, scale_duration );
	}


	public void SetTitleLabel (string text) {
		titleLabel.text = text;
	}

	public void SetDetailLabel (string text) {
		detailLabel.text = text;
	}

	public void SetLoginNumLabel (ulong count, ulong total) {
		loginCountlLabel.text = count.ToString();
		loginTotalLabel.text = total.ToString();
	}

	public void SetRewardLabel (string rewardName) {
		rewardLabel.text = rewardName;
	}


}
