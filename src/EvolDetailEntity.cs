/*
 * Builds an evolution preview. SetData stores the character before evolution, the target master
 * data, the awake and rarity records and the required items, then refreshes the labels. The
 * refresh spawns one item-count entry per required item under the grid. The preview always shows
 * the evolved character at level 1 and awake 0. CheckEvol combines a level of at least 50 with the
 * isEvol flag, which UpdateLabel clears when any item is short.
 */
using System.Collections.Generic;
using NorveRio;
using UnityEngine;

public class EvolDetailEntity : NHGameObject
{
	private bool isEvol;

	public List<PItem> pItemList = new List<PItem>();

	public List<UseItemNumEntity> mUseItemNumEntityList = new List<UseItemNumEntity>();

	public UILabel lvLabel;

	public UILabel awakeLabel;

	public UILabel lifeLabel;

	public UILabel atkLabel;

	public UILabel skillLevelLabel;

	public UILabel caution1Label;

	public UILabel caution2Label;

	public UILabel caution3Label;

	public UIGrid mGrid;

	public GameObject mUseItemNumPrefab;

	public PChara mBeforePChara;

	public MChara mAfterMChara;

	public MCharaAwake mCharaAwake;

	public MRare mRare;

	public void SetData(PChara beforePChara, MChara afterMChara, MCharaAwake charaAwake, MRare rare, List<PItem> pItemList)
	{
		this.mBeforePChara = beforePChara;
		this.mAfterMChara = afterMChara;
		this.mCharaAwake = charaAwake;
		this.mRare = rare;
		this.pItemList = pItemList;
		this.UpdateLabel();
	}

	/// <summary>
	/// This is only meaningful after SetData, since it reads mBeforePChara and the flag that
	/// UpdateLabel sets.
	/// </summary>
	public bool CheckEvol()
	{
		return this.mBeforePChara.level >= 50 && this.isEvol;
	}

	private void UpdateLabel()
	{
		this.lvLabel.text = ":1/" + this.mCharaAwake.max_lv;
		this.awakeLabel.text = ":0/" + this.mRare.max_awake;
		this.atkLabel.text = ":" + this.mAfterMChara.atk;
		this.lifeLabel.text = ":" + this.mAfterMChara.life;
		this.skillLevelLabel.text = ":" + Define.STR_STATUS_LV + "1";
		this.caution1Label.gameObject.SetActive(true);
		this.caution2Label.gameObject.SetActive(false);
		// The third caution is shown only for characters that already have at least one awakening.
		this.caution3Label.gameObject.SetActive(this.mBeforePChara.awake >= 1);
		if (this.mBeforePChara.level < 50)
		{
			this.caution2Label.text = Define.ERROR_STR_EVOL_ENOUGH;
			this.caution2Label.gameObject.SetActive(true);
			this.caution2Label.MakePixelPerfect();
			this.isEvol = false;
		}
		this.isEvol = true;
		foreach (PItem current in this.pItemList)
		{
			GameObject gameObject = this.CreateGameObject(this.mUseItemNumPrefab, this.mGrid.gameObject);
			UseItemNumEntity component = gameObject.GetComponent<UseItemNumEntity>();
			component.SetData(current);
			component.SetColorMode(current);
			this.mUseItemNumEntityList.Add(component);
			// An item whose owned num is below recipient_num blocks evolution and shows the second
			// caution; for example, 2 owned of 3 required sets isEvol to false.
			if (current.num < current.recipient_num)
			{
				this.isEvol = false;
				this.caution2Label.gameObject.SetActive(true);
			}
		}
	}
}
