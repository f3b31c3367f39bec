/*
 * Shows an item's name, required count and owned count, and tints all three labels yellow when the
 * owned count meets the requirement, white otherwise.
 */
using UnityEngine;
using NorveRio;
public class UseItemNumEntity : NHGameObject {
	public UILabel itemNameLabel;
	public UILabel reqItemNumLabel;
	public UILabel haveItemNumLabel;

	public void SetData(PItem pItem){
		if ( pItem == null )
			return;

		itemNameLabel.text = pItem.name;
		// D2 pads to two digits, so 5 becomes "05".
		reqItemNumLabel.text = pItem.recipient_num.ToString("D2") + Define.STR_UNIT_ITEM;
		haveItemNumLabel.text = "所持" + pItem.num.ToString("D2") + Define.STR_UNIT_ITEM;
	}

	public void SetColorMode(PItem p_item){

		Color col;
		if (p_item.num >= p_item.recipient_num ) {
			col = new Color (1.0f,1.0f,0.0f);
		} else {
			col = new Color (1.0f,1.0f,1.0f);
		}
		itemNameLabel.color = col;
		itemNameLabel.effectColor = col;

		reqItemNumLabel.color = col;
		reqItemNumLabel.effectColor = col;

		haveItemNumLabel.color = col;
		haveItemNumLabel.effectColor = col;
	}
}
