/*
 * Shows progress toward the next level as a percentage and a gauge, dividing current EXP by the
 * level's required EXP; for example, 30 of 120 gives 0.25, shown as 25%.
 */
using UnityEngine;

public class EXPEntity : AbsGageEntity {
	public UILabel vLabel;
	public UISprite gagesprite;

	private bool isInit = true;
	
	void Start(){
		lessWindow.InitEXP(tUser);
		isInit = false;
	}

	void Update () {
		if ( !isInit ) {
		}
	}

	public void SetParam(){
		tUser = DataManager.Instance.GetTUser();
		MUserStatus mUserStatus = DataManager.Instance.GetMUserStatus(tUser.level);
		float per = (float)tUser.exp / (float)mUserStatus.exp;
		vLabel.text = (int)(per * 100) + "%";
		gagesprite.fillAmount = per;
	}
	
}
