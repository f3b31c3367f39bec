/*
 * Fills a battle command icon for a pet, loading the icon sprite on first use. It then sets the
 * revival-cost label, the tints and the mask by whether the pet is acting, whether this is a
 * revival pass, and whether current SP covers revival. Last it updates the life bar and the
 * cool-time mask, and a null pet switches to the empty icon.
 */
using UnityEngine;
using System.Collections;
public class PetIconButton : BattleIconButton {
	/// <summary>
	/// コマンドキャラ設定
	/// </summary>
	public void SetChara(PPet pPet, int now_sp, bool isActive, bool isRevival) {

		if (pPet == null) {
			SetNoChara();
			return;
		}
		
		// The sprite is loaded only while none is cached and is reused afterwards; prefab 7 gives
		// the path "enemy_0007".
		if (battle_icon_sprite == null) {
			string prefab_path = "enemy_" + pPet.prefab.ToString("D4");
			battle_icon_sprite = ResourcesLoader.Load2DSprite (prefab_path, "pet_icon", charaIcon2DSprite.width, charaIcon2DSprite.height);
			charaIcon2DSprite.sprite2D = battle_icon_sprite;
			charaIcon2DSprite.MakePixelPerfect ();
		}
		// 行動中
		if (isActive ) {
			// While the pet is acting, the cost label shows the unavailable colour and the tints
			// are left as they are.
			SetCostLabelRevival(pPet.revival_sp, false);
		}
		//まだ行動していない
		else {

			//蘇生時自分バトル開始以外の処理
			if ( isRevival) {
				// A revival pass hides the mask and the other branch shows it. Both branches then
				// tint white and pulse the cost when revival is allowed and SP covers the cost,
				// and tint grey otherwise.
				maskSprite.enabled = false;
				if ( pPet.isRevival && now_sp >= pPet.revival_sp) {
					SetCostLabelRevival(pPet.revival_sp, true);
					charaIcon2DSprite.color = Color.white;
					frameBackSprite.color = Color.white;
					StartCoroutine (ExecSPTextAnimation ());
				} else {
					SetCostLabelRevival(pPet.revival_sp, false);
					charaIcon2DSprite.color = Color.grey;
					frameBackSprite.color = Color.grey;
				}
			} else {

				//バトル開始時自分の処理
				maskSprite.enabled = true;
				charaIcon2DSprite.color = Color.white;
				frameBackSprite.color = Color.white;
				if ( pPet.isRevival && now_sp >= pPet.revival_sp) {
					SetCostLabelRevival(pPet.revival_sp, true);
					charaIcon2DSprite.color = Color.white;
					frameBackSprite.color = Color.white;
					StartCoroutine (ExecSPTextAnimation ());
				} else {
					SetCostLabelRevival(pPet.revival_sp, false);
					charaIcon2DSprite.color = Color.grey;
					frameBackSprite.color = Color.grey;
				}
			}


		}
		SetLifeBar(pPet.GetLifePer());
		SetMask(pPet.GetCoolTimePer());

	}

	/// <summary>
	/// Sets the life bar.
	/// </summary>
	/// <param name="per">Per.</param>
	private void SetLifeBar(float per) {
		lifeBarSprite.fillAmount = per;
		// The bands are: exactly full is blue, above 0.5 green, above 0.2 yellow, else red, so 0.5
		// falls to yellow.
		if ( per == 1) {
			lifeBarSprite.spriteName = "lifebar_blue";
		} else if ( per > 0.5f) {
			lifeBarSprite.spriteName = "lifebar_green";
		} else if ( per > 0.2f) {
			lifeBarSprite.spriteName = "lifebar_yellow";
		} else {
			lifeBarSprite.spriteName = "lifebar_red";
		}
	}

	/// <summary>
	/// Sets the mask.
	/// </summary>
	/// <param name="per">Per.</param>
	public void SetMask(float per) {
		maskSprite.fillAmount = per;
	}

	private UILabel GetCostVLabel(bool isOK) {
		if ( isOK ) {
			costVLabel.enabled = true;
			return costVLabel;
		} else {
			SetScale (costVLabel.gameObject, 1, 1, 1);
			costVLabel.enabled = false;
			return costVLabel;
		}
	}

	private UILabel GetCostVReviveLabel(bool isOK) {
		if ( isOK ) {
			// Only the colour changes here and the label stays enabled, whereas GetCostVLabel
			// toggles it.
			costVLabel.color = new Color(0.01f, 0.88f, 0.07f, 1f);
			return costVLabel;
		} else {
			SetScale (costVLabel.gameObject, 1, 1, 1);
			costVLabel.color = new Color(0.5f, 0.5f, 0.5f, 1f);
			return costVLabel;
		}
	}

	private void SetCostLabelRevival(int sp, bool isOK) {
		UILabel costLabel = GetCostVReviveLabel(isOK);
		costLabel.text = "" + sp;
	}

	private void SetCostLabelSkill(int sp, bool isOK) {
		UILabel costLabel = GetCostVReviveLabel(isOK);
		costLabel.text = "" + sp;
	}

	private IEnumerator ExecSPTextAnimation() {

		// No pulse runs when the game is faster than normal speed, or while the motion flag is
		// already set.
		if (Time.timeScale > 1)
			yield break;

		if (isMotion) {
			yield break;
		}

		isMotion = true;

		float time = 0.2f;
		SetScaleTween (costVLabel, new Vector3 (1, 1, 1), new Vector3 (1.5f, 1.5f, 1), time, UITweener.Style.PingPong);
		yield return new WaitForSeconds (time);
	}

}
