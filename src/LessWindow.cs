/*
 * Balloon text for one gauge type. Each Init method stores the user and sets the caption, and
 * Update redraws only the AP line each frame so its countdown stays current.
 */
using UnityEngine;

public class LessWindow : MonoBehaviour {
	public UILabel MLabel;
	public UILabel VLabel;

	private LessType type;
	private TUser tUser;
	
	public void InitAP(TUser tUser){
		this.tUser = tUser;
		type = LessType.AP;
		MLabel.text = Define.STR_MYPAGE_HEAL_AP + "：";
		UpdateAPLabel ();
	}

	public void InitBP(TUser tUser){
		this.tUser = tUser;
		type = LessType.BP;
		MLabel.text = Define.STR_MYPAGE_HEAL_BP;
		VLabel.text = "";
	}

	public void InitEXP(TUser tUser){
		this.tUser = tUser;
		type = LessType.EXP;
		MLabel.text = Define.STR_MYPAGE_NEXT_LV;
		UpdateEXPLabel ();
	}

	void Update () {
		switch (type) {
			case LessType.AP:
					UpdateAPLabel ();
			break;
		}
	}

	private void UpdateAPLabel() {
		int waitTime = tUser.GetApHealTime ();
		// Splits the heal wait given in seconds, so 125 becomes 2 minutes and 5 seconds.
		int minute = waitTime / 60;
		int second = waitTime % 60;
		VLabel.text = "" + minute + Define.STR_NAME_MINUTE + second  + Define.STR_NAME_SECOND;
	}

	private void UpdateEXPLabel() {
		MUserStatus mUserStatus = DataManager.Instance.GetMUserStatus(tUser.level);
		// Remaining EXP to the next level: the level's required EXP minus the user's current EXP.
		int num = mUserStatus.exp - (int)tUser.exp;
		VLabel.text = "" + num;
	}

	enum LessType {
		NONE,
		AP,
		BP,
		EXP,
	};
}
