/*
 * Represents one day cell of a login bonus sheet built from an MRewardPresent. Init stores the
 * present and hides everything. SetReward then shows an upcoming reward, or SetStamp marks it as
 * received. A missing present or an unhandled item id hides the whole cell through SetNoData.
 */
using UnityEngine;
using System.Collections;

public class LoginStampEntity : NorveRio.NHGameObject
{
	public GameObject getObj;
	public GameObject nextObj;
	public UISprite itemSprite;
	public UILabel noLabel;
	public UILabel itemNumLabel;
	
	public UISprite maskSprite;
	
	public GameObject stampAnim;
	
	MRewardPresent present;
	
	//----------初期設定----------
	public void Init (MRewardPresent present)
	{
		this.present = present;
		
		maskSprite.enabled = false;
		
		getObj.SetActive (false);
		nextObj.SetActive (false);
	}
	
	public void SetReward ()
	{
		getObj.SetActive (false);
		nextObj.SetActive (true);
		
		if (present != null) {
			// The day number is zero-padded to three digits: count 7 shows "007".
			noLabel.text = present.count.ToString ("D3");
			
			itemNumLabel.text = "x" + present.num.ToString();

			if (present.item_id == 0) {
				itemSprite.spriteName = Localization.Get ("loginbonus_item_dia");
			} else if (present.item_id == 19) {
				itemSprite.spriteName = Localization.Get ("loginbonus_item_ticket");
			} else {
				SetNoData ();
			}
		} else {
			SetNoData ();
		}
	}
	
	public void ShowStampAnim ()
	{
		stampAnim.SetActive (true);
		Destroy (stampAnim, 1f);
	}
	
	IEnumerator HideNextObj ()
	{
		yield return null;
		nextObj.SetActive (false);
	}
	public void SetStamp ()
	{
		if (present != null) {
			getObj.SetActive (true);
			// nextObj is hidden one frame after getObj appears, through HideNextObj.
			StartCoroutine (HideNextObj ());
			noLabel.text = present.count.ToString ("D3");
		} else {
			SetNoData ();
		}
	}
	//----------------------------------
	
	//----------その他操作----------
	// 日付マスク表示
	public void SetMask ()
	{
		maskSprite.enabled = true;
	}
	
	// データなしで非表示
	public void SetNoData ()
	{
		// Hides getObj's parent, which also hides everything else under that parent.
		getObj.transform.parent.gameObject.SetActive (false);
	}
	//----------------------------------
}
