/*
 * Fills the rare-coin trade screen, whose sun, moon and star tabs each hold a grid of placeholder
 * objects named by item id. SetData keeps only shop entries of kind 4. For each placeholder whose
 * name parses to an item id with a matching entry, it spawns an ItemTradeEntity under it and puts
 * the new object in that list slot. GetGridObj rebuilds the placeholder list from the three grids
 * in sun, moon, star order, and each Show method makes exactly one tab visible.
 */
using System.Collections.Generic;
using NorveRio;
using UnityEngine;

public class ItemTradeListEntity : NHGameObject
{
	public UIButton sunButton;

	public UIButton moonButton;

	public UIButton starButton;

	public GameObject sunList;

	public GameObject moonList;

	public GameObject starList;

	public UIGrid sunGrid;

	public UIGrid moonGrid;

	public UIGrid starGrid;

	public GameObject ItemTradePrefab;

	public List<GameObject> itemTradeObjList = new List<GameObject>();

	public List<MRareCoinShop> mRareCoinShopList = new List<MRareCoinShop>();

	public void SetData(List<MRareCoinShop> mList)
	{
		List<MRareCoinShop> list = new List<MRareCoinShop>();
		for (int i = 0; i < mList.Count; i++)
		{
			if (mList[i].kind == 4)
			{
				list.Add(mList[i]);
			}
		}
		this.mRareCoinShopList = list;
		for (int j = 0; j < this.itemTradeObjList.Count; j++)
		{
			// Placeholder names must be integer item ids, because int.Parse throws on any other
			// name.
			MRareCoinShop mRareCoinShopByItemId = this.GetMRareCoinShopByItemId(int.Parse(this.itemTradeObjList[j].name));
			if (mRareCoinShopByItemId != null)
			{
				this.itemTradeObjList[j] = this.CreateGameObject(this.ItemTradePrefab, this.itemTradeObjList[j]);
				ItemTradeEntity component = this.itemTradeObjList[j].GetComponent<ItemTradeEntity>();
				component.SetData(mRareCoinShopByItemId);
			}
		}
	}

	public void ShowSunList()
	{
		this.sunList.SetActive(true);
		this.moonList.SetActive(false);
		this.starList.SetActive(false);
	}

	public void ShowMoonList()
	{
		this.sunList.SetActive(false);
		this.moonList.SetActive(true);
		this.starList.SetActive(false);
	}

	public void ShowStarList()
	{
		this.sunList.SetActive(false);
		this.moonList.SetActive(false);
		this.starList.SetActive(true);
	}

	/// <summary>
	/// The match is on item_id, and Find returns null when no kind-4 entry has that item.
	/// </summary>
	public MRareCoinShop GetMRareCoinShopByItemId(int mRareCoinShopId)
	{
		return this.mRareCoinShopList.Find((MRareCoinShop x) => x.item_id == mRareCoinShopId);
	}

	private void GetGridObj()
	{
		this.itemTradeObjList.Clear();
		foreach (Transform current in this.sunGrid.GetChildList())
		{
			this.itemTradeObjList.Add(current.gameObject);
		}
		foreach (Transform current2 in this.moonGrid.GetChildList())
		{
			this.itemTradeObjList.Add(current2.gameObject);
		}
		foreach (Transform current3 in this.starGrid.GetChildList())
		{
			this.itemTradeObjList.Add(current3.gameObject);
		}
	}
}
