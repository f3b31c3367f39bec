/*
 * Shows the user's current and maximum AP as text and a fill gauge, refreshing every frame once
 * Start has set the inherited balloon up for AP.
 */
using UnityEngine;

public class APEntity : AbsGageEntity {
	public UIButton addButton;
	public UILabel vLabel;
	public UISprite gagesprite;

	private bool isInit = true;
	
	void Start(){

		lessWindow.InitAP(tUser);
		isInit = false;
	}

	void Update () {
		if ( !isInit ) {
			SetParam ();
		}
	}

	public void SetParam(){
		tUser = DataManager.Instance.GetTUser();
		vLabel.text = "" + tUser.GetNowAp() + " / " + tUser.max_ap;
		float per = tUser.GetAPPer ();
		gagesprite.fillAmount = per;
	}
	
}
