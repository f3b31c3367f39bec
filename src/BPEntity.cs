/*
 * Shows the user's BP as text and a fill gauge when SetParam is called, and Start sets the
 * inherited balloon up for BP.
 */
using UnityEngine;

public class BPEntity : AbsGageEntity {
	public UIButton addButton;
	public UILabel vLabel;
	public UISprite gagesprite;

	private bool isInit = true;
	
	void Start(){
		lessWindow.InitBP(tUser);
		isInit = false;
	}

	void Update () {
		if ( !isInit ) {
		}
	}

	public void SetParam(){
		tUser = DataManager.Instance.GetTUser();
		vLabel.text = "" + tUser.bp + " / " + tUser.max_bp;
		float per = tUser.GetBPPer ();
		gagesprite.fillAmount = per;
	}
	
}
