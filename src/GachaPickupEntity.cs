/*
 * Presents a gacha's featured character, rotating through the comma-separated pickup ids with an
 * index kept in DataManager on each SetGachaData call. It loads that pickup's banner image and a
 * hidden Spine model, and shows the character's max attack and life. Both buttons call
 * ChangeSpineView, which toggles the model and starts or stops a coroutine that hides it again
 * after three seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NorveRio;
using UnityEngine;

public class GachaPickupEntity : NHGameObject
{
	public UI2DSprite chara2DSprite;

	public UIButton changeButton;

	public UIButton shadowButton;

	public TotalAtkHpEntity totalAtkHpEntity;

	public GameObject spineField;

	public GameObject charaSpineEntityPrefab;

	private MGacha mGacha;

	private int now_id;

	private int now_index;

	public void SetGachaData(MGacha mGacha)
	{
		this.mGacha = mGacha;
		List<string> list = new List<string>(mGacha.pickup_ids.Split(new char[]
		{
			','
		}));
		// The shared index is advanced before use and wraps to 0 past the last entry; with
		// pickup_ids "5,9,12" and a stored index of 2, it becomes 3, wraps to 0 and picks id 5.
		NHSingletonMonoBehaviour<DataManager>.Instance.gacha_pickup_index++;
		if (NHSingletonMonoBehaviour<DataManager>.Instance.gacha_pickup_index >= list.Count)
		{
			NHSingletonMonoBehaviour<DataManager>.Instance.gacha_pickup_index = 0;
		}
		this.now_index = NHSingletonMonoBehaviour<DataManager>.Instance.gacha_pickup_index;
		this.now_id = int.Parse(list[this.now_index]);
		string assetName = "gacha_" + mGacha.id.ToString("D3");
		// The sprite inside the gacha asset is picked by the index as a string, so the banner
		// order follows the pickup_ids order.
		Sprite sprite = ResourcesLoader.Load2DSprite(assetName, this.now_index.ToString(), this.chara2DSprite.width, this.chara2DSprite.height);
		this.chara2DSprite.sprite2D = sprite;
		this.chara2DSprite.MakePixelPerfect();
		MChara mChara = NHSingletonMonoBehaviour<DataManager>.Instance.GetMChara(this.now_id);
		GameObject gameObject = this.CreateGameObject(this.charaSpineEntityPrefab, this.spineField);
		gameObject.layer = 0;
		CharaSpineEntity component = gameObject.GetComponent<CharaSpineEntity>();
		string spineName = "chara_" + mChara.prefab.ToString("D4");
		component.CreateSpineGameObject(spineName, 0.45f, "1_normal", Define.MOTIONS[0]);
		// The model is created hidden and appears only through ChangeSpineView.
		this.spineField.SetActive(false);
		this.changeButton.onClickListener += delegate(GameObject obj)
		{
			this.ChangeSpineView();
		};
		this.shadowButton.onClickListener += delegate(GameObject obj)
		{
			this.ChangeSpineView();
		};
		this.totalAtkHpEntity.SetStatus(mChara.max_atk, mChara.max_life);
	}

	public void ChangeSpineView()
	{
		SoundManager.Instance.PlaySE(SoundDefine.SE_UNIT_TAP);
		if (this.spineField.activeInHierarchy)
		{
			this.spineField.SetActive(false);
			// The coroutine is started by name, so it can be stopped by the same name here;
			// Unity's string form of StopCoroutine only stops coroutines that were started by
			// string.
			base.StopCoroutine("CloseSpineAfter3Sec");
		}
		else
		{
			this.spineField.SetActive(true);
			base.StartCoroutine("CloseSpineAfter3Sec");
		}
	}

	/// <summary>
	/// Hides the model after three seconds of scaled time unless ChangeSpineView stopped it first.
	/// </summary>
	private IEnumerator CloseSpineAfter3Sec()
	{
		yield return new WaitForSeconds(3f);
		this.spineField.SetActive(false);
	}
}
