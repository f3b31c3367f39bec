/*
 * Circular SP boost button. SetBoostSPLabel shows the level gauge, current and max SP, and the
 * level-up cost in one of three looks: max level, affordable with a pulsing cost, or greyed. LvUp
 * turns the cursor to the new level, refreshes the labels and plays the background scale and
 * level-up sprite tweens, hiding the sprite after half a second.
 */
using NorveRio;
using UnityEngine;
using System.Collections;

public class SPButton : NHGameObject {
	public UIButton spButton;
	public UISprite spNameSprite;
	public UISprite spLvGageSprite;
	public UISprite spBackGroundSprite;
	public UISprite spCostMSprite;
	public UISprite spCostMaxSprite;
	public UILabel spCostVLabel;
	public UILabel spCostVLabelGray;
	public UILabel spVLabel;
	public UILabel spMaxLabel;
	public UISprite spLvUpSprite;

	public GameObject spCursor;
	public UISprite spCursorSprite;

	private bool isMotion = false;

	void Awake() {
		spButton.LockBackgroundColor (Color.white);

		// The starting angle of -90 matches level 1 in LvUPCor's cursor formula.
		SetRotation (spCursor, 0, 0, -90);

		spLvUpSprite.gameObject.SetActive (false);
	}

	public void SetBoostSPLabel(PSp mPSp){
		UILabel costLabel = null;
		// At max level the cost text is not updated, and the MAX sprite replaces both cost labels.
		if (mPSp.level == mPSp.maxLevel) {
			SetGray(false);
			costLabel = spCostVLabel;
			spCostMaxSprite.enabled = true;
			spCostMSprite.enabled = false;
			spCostVLabel.enabled = false;
			spCostVLabelGray.enabled = false;
		} else {
			spCostMaxSprite.enabled = false;
			if (mPSp.CheckLevelUp()) {
				SetGray(false);
				costLabel = spCostVLabel;
				StartCoroutine(ExecSPTextAnimation());
			} else {
				SetGray(true);
				costLabel = spCostVLabelGray;
				SetScale ( costLabel.gameObject, 1, 1 ,1);
				SetScale ( spCostMSprite.gameObject, 1, 1 ,1);
				// Clearing the flag lets the pulse run again once the cost becomes affordable.
				isMotion = false;
			}
			costLabel.text = mPSp.need_cost.ToString();
		}
		// The gauge sprite name uses the level minus one, so level 3 uses mater_2.
		spLvGageSprite.spriteName = "mater_" + (mPSp.level - 1);
		spVLabel.text = "" + mPSp.sp;
		spMaxLabel.text = "" + mPSp.max_sp;
	}

	private IEnumerator ExecSPTextAnimation(){
		
		if( Time.timeScale > 1)
			yield break;
		
		if( isMotion){
			yield break;
		}
		isMotion = true;
		
		float time = 0.2f;
		SetScaleTween ( spCostVLabel, new Vector3(1,1,1), new Vector3(1.5f, 1.5f ,1), time, UITweener.Style.PingPong);
		yield return new WaitForSeconds( time);
	}

	public void LvUp(PSp pSp){
		StartCoroutine(LvUPCor(pSp));
	}

	private IEnumerator LvUPCor(PSp pSp){

		// Each level turns the cursor a further 18 degrees from -90, so level 6 gives 0.
		float z = -90 + 18 * (pSp.level - 1);
		SetRotation (spCursor, 0, 0, z);
		SetBoostSPLabel (pSp);

		spBackGroundSprite.GetComponent<TweenScale> ().enabled = true;
		// Rewinding before PlayForward makes the tween replay from its start on every level-up.
		spBackGroundSprite.GetComponent<TweenScale> ().ResetToBeginning ();
		spBackGroundSprite.GetComponent<TweenScale> ().PlayForward ();

		spLvUpSprite.gameObject.SetActive (true);
		spLvUpSprite.MakePixelPerfect ();
		// The sprite is made transparent and repositioned before its tweens restart from their
		// beginning.
		spLvUpSprite.color = new Color (1, 1, 1, 0);
		SetPosition (spLvUpSprite.gameObject,   0, 47, 0);

		spLvUpSprite.GetComponent<TweenAlpha> ().ResetToBeginning ();
		spLvUpSprite.GetComponent<TweenAlpha> ().PlayForward ();
		spLvUpSprite.GetComponent<TweenPosition> ().ResetToBeginning ();
		spLvUpSprite.GetComponent<TweenPosition> ().PlayForward ();


		yield return new WaitForSeconds (0.5f);

		// Restores full scale so the background does not stay at the tween's last scale.
		SetScale( spBackGroundSprite.gameObject, 1, 1, 1);
		spLvUpSprite.gameObject.SetActive (false);
	}

	private void SetGray(bool isGray){
		if ( isGray ) {
			spBackGroundSprite.spriteName = "circle_g";
			spCursorSprite.spriteName = "cursor_g";
			spNameSprite.spriteName = "sp_button_name_g";
			spCostMSprite.spriteName = "sp_button_lvupcost_off";
			spCostVLabel.enabled = false;
			spCostVLabelGray.enabled = true;
		} else {
			spBackGroundSprite.spriteName = "circle";
			spCursorSprite.spriteName = "cursor";
			spNameSprite.spriteName = "sp_button_name";
			spCostMSprite.spriteName = "sp_button_lvupcost";
			spCostVLabel.enabled = true;
			spCostVLabelGray.enabled = false;
		}
	}

}
