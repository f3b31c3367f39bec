/*
 * Builds a scrollable grid of accessory icons for one character and lets the player reorder it
 * through a sort popup. InitEquip stores the equip entity and character, then Init creates one
 * icon per accessory, lays out the grid and fills the popup. Choosing a popup entry saves the sort
 * index and calls SortIcon, which re-adds the existing icons to the grid by id rather than
 * creating new ones.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using NorveRio;
using NHMagic;
using NetworkDefine;

public class ChangeAccessoriesEntity : NHGameObject {
		
	// =====UI=====
	public UIPopupList popUpList;
    public GameObject accessoriesIconPrefab;
    public GameObject scrollView;
	/// <summary>
	/// Every icon created by Init, kept so selection can be cleared and the grid reordered without
	/// re-instantiating.
	/// </summary>
	public List<AccessoriesIconButton> allIconEntityList = new List<AccessoriesIconButton>();

    public UIGrid grid;

    public UIButton okButton;
    public UIButton ReleaseButton;

	private PChara pChara;
	private List<PAccessories>  allPAccessoriesList = new List<PAccessories>();

	public EquipEntity mEquipEntity;

	public void InitEquip(EquipEntity equipEntity, PChara pChara)
	{
		mEquipEntity = equipEntity;
		this.pChara = pChara;
		// Runs after both fields are set, because Init hands pChara to every icon.
		Init ();
	}
	
	
	void Init()
	{
		// アクセサリー取得
		List<PAccessories> pAccessoriesList = new List<PAccessories>();
		pAccessoriesList = NHSingletonMonoBehaviour<DataManager>.Instance.GetPAccessoriesList();
		
		// アクセサリーアイコン作成
		foreach( PAccessories pAcce in pAccessoriesList )
		{
			GameObject obj = CreateGameObject( accessoriesIconPrefab, grid.gameObject );
			// Lets a drag that starts on an icon scroll the surrounding view.
			obj.AddComponent( "UIDragScrollView" );

            AccessoriesIconButton accessoriesIconEntity = obj.GetComponent<AccessoriesIconButton>();
            accessoriesIconEntity.SetData(pAcce, pChara);

            allIconEntityList.Add(accessoriesIconEntity);
		}

		
		// 再配置
        grid.Reposition();
        scrollView.GetComponent<UIScrollView>().ResetPosition();
        		
		// ポップアップ
		InitPopUp();
	}
	
	
	// 未選択状態にする

	public void AllUnselectIcon()
	{
		foreach(AccessoriesIconButton accessoriesEntity in allIconEntityList)
		{
            accessoriesEntity.UpdateSelect(false);
		}

	}


	// ポップアップリスト初期化
	void InitPopUp()
	{
		// アイテム紐付け
		popUpList.Clear();
		int index = 0;
        popUpList.AddItem(Define.SORT_ACCESSORY_MESS_0);
        popUpList.AddItem(Define.SORT_ACCESSORY_MESS_1);
        popUpList.AddItem(Define.SORT_ACCESSORY_MESS_2);

		index = NHSingletonMonoBehaviour<DataManager>.Instance.sort_type_accessory;
		// The stored sort index picks one of the three items just added, so it must be 0, 1 or 2.
		popUpList.value = popUpList.items[index];

		EventDelegate.Add(popUpList.onChange, OnChangePopupList);
	}
	
	public void OnChangePopupList()
	{
		// The position of the chosen label in items, which matches the order of the AddItem calls
		// above.
		int index = popUpList.items.IndexOf(UIPopupList.current.value);
		NHSingletonMonoBehaviour<DataManager>.Instance.sort_type_accessory = index;
		PlayerPrefsUtil.SaveInt (Define.PREFS_KEY_SORT_TYPE_ACCESSORY, index);
		
		SortIcon();
	}

    //指定ソート順のアクセサリーを再登録
	public void SortIcon(){
		
		List<GameObject> gameObjList = new List<GameObject>();
		foreach(AccessoriesIconButton accessoriesIconEntity in allIconEntityList)
		{
			gameObjList.Add(accessoriesIconEntity.gameObject);
		}

		List<PAccessories> pAccessoriesList = NHSingletonMonoBehaviour<DataManager>.Instance.GetPAccessoriesList();
		grid.GetChildList().Clear();

		// Icons are matched by accessory id, so the grid follows the order of the returned list;
		// an icon whose id is absent from it is not re-added.
		foreach( PAccessories pAccessoriesItem in pAccessoriesList )
		{
			foreach(GameObject gameObj in gameObjList)
			{
				if(gameObj.GetComponent<AccessoriesIconButton>().mPAccessories.id == pAccessoriesItem.id)
				{
					grid.AddChild (gameObj.transform);
				}
			}
		}
		
		grid.Reposition ();
		scrollView.GetComponent<UIScrollView> ().ResetPosition ();
	}

}
