/*
 * Tracks up to 16 characters chosen for sale and shows them in fixed slots of a grid. Start
 * collects the grid's existing children as slots. AddSellList, DecSellList and ALLClear change the
 * chosen list, and UpdateIconList rebuilds the slot icons from it. Clicking an icon passes its
 * character id to OnClickSellIcon, and GetSellMoney totals the sale price.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

using NorveRio;
using NHCore;
using NHMagic;
using NetworkDefine;
using NHDefine;

public class SellEntity : NHGameObject {
	public GameObject charaIconPrefab;
	public UIGrid grid;
	public UILabel haveMoneyVLabel;
	public UILabel getMoneyVLabel;

	// メンバー

	// キャラクター追加用
	private List<GameObject> sellIconList = new List<GameObject>();
	private List<PChara> sellPCharaList = new List<PChara>();

	/// <summary>
	/// Empty default so OnClickSellIcon can be invoked before any handler is assigned.
	/// </summary>
	private static Action<ulong> aln = delegate(ulong a) {};
	public Action<ulong> OnClickSellIcon = aln;

#region nhUnityEvent
	void Start() {
		foreach (Transform t in grid.GetChildList()) {
			sellIconList.Add( t.gameObject );
		}
	}

	void Update() {
	}
#endregion

#region publicMethod

	public bool AddSellList(PChara pChara)
	{
		if(sellPCharaList.Count < 16)
		{
			sellPCharaList.Add(pChara);
			return true;
		}
		else
		{
			return false;
		}
	}
	
	public bool isAddSell(ulong id)
	{
		PChara sellCharacter = sellPCharaList.Find(x => x.id == id);
		if(sellCharacter != null){
			return true;
		}

		// An already chosen character returns true even when the list is full, so it can still be
		// toggled off.
		return sellPCharaList.Count < 16;
	}

	public bool DecSellList(PChara pChara)
	{
		if(sellPCharaList.Count > 0)
		{
			PChara removePChara = sellPCharaList.Find(x => x.id == pChara.id);
			if(removePChara != null)
			{
				sellPCharaList.Remove ( removePChara );
			}
			else
			{
				return false;
			}
			return true;
		}
		else
		{
			return false;
		}
	}
	
	public void UpdateIconList()
	{
		for(int i=0; i<sellIconList.Count; i++){
			// 親がインスタンス化した子供を削除
			GameObject icon = FindChildTransform(sellIconList[i], "icon");
			// Clears every slot, not just the used ones, before new icons are made.
			GameObject.DestroyImmediate( icon );
		}

		// 配置するキャラクターの数だけ、アイコンを生成して親の子供にして、初期化
		for (int i=0; i<sellPCharaList.Count; i++) {

			// Icon i goes into slot i, so there must be at least as many slots as chosen
			// characters.
			GameObject obj = CreateGameObject (charaIconPrefab, sellIconList[i]);
			obj.name = "icon";

			CharaIconEntity charaIconEntity = obj.GetComponent<CharaIconEntity>();
			charaIconEntity.button.onClickListener += delegate(GameObject sender)
			{
				// charaIconEntity is declared inside the loop, so each handler reports its own
				// icon's character.
				OnClickSellIcon((ulong)charaIconEntity.pChara.id);
			};
			charaIconEntity.InitList( sellPCharaList[i], false, -1 );
			SetScale(obj, 0.738f, 0.738f, 1f);
		}
	}
	

	public void ALLClear()
	{
		for(int i=0; i<sellIconList.Count; i++){
			// 親がインスタンス化した子供を削除
			GameObject icon = FindChildTransform(sellIconList[i], "icon");
			GameObject.DestroyImmediate( icon );
		}

		sellPCharaList.Clear ();
	}
	
	public int GetSellNum()
	{
		return sellPCharaList.Count;
	}
	
	public ulong GetSellMoney()
	{
		ulong money_add = 0;
		
		foreach(PChara pChara in sellPCharaList)
		{
			MRare mRare = NHSingletonMonoBehaviour<DataManager>.Instance.GetMRare( pChara.m_rare_id );
			money_add = money_add + (ulong)mRare.sell;
			// Each character is worth sell times one plus its awake count, e.g. sell 100 with
			// awake 2 gives 100 + 200 = 300.
			money_add = money_add + ((ulong)mRare.sell * (ulong)pChara.awake);
		}
		
		return money_add;
	}
	
	
	public int GetSelectNum(ulong t_chara_id)
	{
		foreach(PChara pChara in sellPCharaList)
		{
			if(pChara != null)
			{
				if(pChara.id == t_chara_id)
				{					
					// Position in selection order; -1 below means the id is not chosen.
					return sellPCharaList.IndexOf(pChara);
				}
			}
		}
		
		return -1;
	}
	
	public List<ulong> GetTCharaIdList()
	{
		List<ulong> t_chara_id_list = new List<ulong>();
		foreach(PChara pChara in sellPCharaList)
		{
			if(pChara != null)
			{
				t_chara_id_list.Add(pChara.id);
			}
		}
		
		return t_chara_id_list;
	}
	
	public void SetMoneyLabel()
	{
		TUser tUser = NHSingletonMonoBehaviour<DataManager>.Instance.GetTUser();
		haveMoneyVLabel.text = tUser.money.ToString("#,0");
		
		ulong addMoney = GetSellMoney();
		getMoneyVLabel.text = addMoney.ToString("#,0");
	}
#endregion
}
