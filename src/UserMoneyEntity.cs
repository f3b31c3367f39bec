/*
 * Shows diamonds, the given item's count as tickets, rare coins and money, each with group
 * separators, so 12345 shows as 12,345.
 */
using NorveRio;
using UnityEngine;

public class UserMoneyEntity : NHGameObject {
	public UILabel diaLabel;
	public UILabel ticketLabel;
	public UILabel rareCoinLabel;
	public UILabel moneyLabel;

	public void SetUserData(TUser TUser, PItem pItem){

		diaLabel.text = TUser.GetHaveDiaNum().ToString("#,0");
		ticketLabel.text = pItem.num.ToString("#,0");
		rareCoinLabel.text = TUser.rare_coin.ToString("#,0");
		moneyLabel.text = TUser.money.ToString("#,0");
	}
}
