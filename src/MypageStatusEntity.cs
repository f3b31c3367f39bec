/*
 * Writes the user's name, level, experience, money, dia count and present count into the status
 * panel and refreshes the AP and BP displays. SetPresentLabel can also be called alone to refresh
 * only the present badge.
 */
using UnityEngine;
using NHCore;
using NorveRio;
using NHMagic;
using NetworkDefine;

public class MypageStatusEntity : NHGameObject {
	public UISprite expGaugeSprite;
	public UILabel charaNameLabel;
	public UILabel guildNameLabel;
	public UILabel lvLabel;
	public UILabel expPerLabel;
	public UILabel moneyLabel;
	public UILabel diaLabel;
	public UILabel presentNumLabel;
	public APEntity apEntity;
	public BPEntity bpEntity;
	
	//新規プレゼントのUI
	public GameObject presentNumObj;
	

	public void SetUserData(TUser tUser)
	{
		this.tUser = tUser;
		
		MUserStatus mUserStatus = NHSingletonMonoBehaviour<DataManager>.Instance.GetMUserStatus(tUser.level);
		// Progress toward this level's exp value, e.g. 30 of 120 gives 0.25, shown as 25% and as a
		// quarter-filled gauge; the int cast truncates, so 0.999 shows 99%.
		float exp =  ((float)tUser.exp/(float)mUserStatus.exp);
		
		charaNameLabel.text = tUser.name;
		guildNameLabel.text = string.Empty;
		lvLabel.text = tUser.level.ToString();
		expPerLabel.text = (int)(exp*100) + "%";
		moneyLabel.text = tUser.money.ToString("#,0");
		diaLabel.text = tUser.GetHaveDiaNum().ToString("#,0");
		expGaugeSprite.fillAmount = exp;

		SetPresentLabel();
		
		apEntity.SetParam();
		bpEntity.SetParam();
	}

	
	public void SetPresentLabel()
	{
		presentNum = NHSingletonMonoBehaviour<DataManager>.Instance.GetTPresentList().Count;
		
		// Hidden first so the badge disappears when the count drops to zero.
		presentNumObj.SetActive(false);
		if(presentNum > 0)
		{
			presentNumObj.SetActive(true);
			presentNumLabel.text = presentNum.ToString();
		}
	}


    // メンバー
    TUser tUser;
	private int presentNum;
}
