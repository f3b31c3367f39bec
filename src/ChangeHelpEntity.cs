/*
 * Presents the support character picker as two groups: helper characters placed into fixed slot
 * objects, and other characters shown as friend buttons in a scrolling grid. InitIcon stores the
 * FriendIconEntity that holds the current choice, builds both groups and shows the helper group
 * first. Selection is single-choice across both groups. Picking an icon clears all others and
 * writes its character to friendIconEntity, and picking the selected icon again clears the choice.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChangeHelpEntity : NorveRio.NHGameObject
{
	public UIButton mHelpButton;
	public UIButton mOtherButton;
	public UIButton mOkButton;

	//キャラのアイコンのプレファブ
	public GameObject charaIconPrefab;

	//ヘルプ表示のeValingお親オブジェクト
	public GameObject GroupHelp;

	//ヘルプ用アイコンのリスト
	public List<GameObject> mHelpIconObjList = new List<GameObject>();

	//アイコンのオブジェクトを格納するリスト
	[System.NonSerialized]public List<CharaIconEntity> allHelpIconEntityList = new List<CharaIconEntity>();
	List<PChara> allHelpPCharaList = new List<PChara>();

	//フレンド用アイコンのプレファブ
	public GameObject friendIconPrefab;

	//フレンド協力用のアイコンのリスト
	[System.NonSerialized]public List<FriendIconButton> allOtherIconEntityList = new List<FriendIconButton>();
	List<PChara> allOtherPCharaList = new List<PChara>();

	//フレンド表示の親オブジェクト
	public GameObject GroupOther;

	State state;
	enum State
	{
		HELP,
		OTHER
	};

	//スクロールバーのオブジェクト
	public GameObject scrollView;

	//アイコンの親オブジェクトのグリット
	public UIGrid grid;
    //BP表示用
    public BPEntity mBPEntity;

	/*********************************
	* 各パネルのデータを持っているクラス
	**********************************/

	//フレンド協力のクラス
	[System.NonSerialized]public FriendIconEntity friendIconEntity;

	//初期配置を行う
	public void InitIcon(FriendIconEntity friendIconEntity)
	{
		this.friendIconEntity = friendIconEntity;
		// Both groups are activated before the icons are built, then ShowHelpList hides the other
		// group.
		GroupHelp.SetActive(true);
		GroupOther.SetActive(true);
		Init();
		ShowHelpList();
	}

	//初期化動作まとめ
	void Init()
	{
		
		//協力キャラの初期化
		allHelpPCharaList = DataManager.Instance.GetHelpPCharaList();

		for(int i = 0; i < allHelpPCharaList.Count; i++)
		{
			// Each helper goes into slot object i, so mHelpIconObjList needs at least as many
			// entries as there are helpers.
			var charaIconObj = CreateGameObject(charaIconPrefab, mHelpIconObjList[i]);
			CharaIconEntity entity = charaIconObj.GetComponent<CharaIconEntity>();

			//パーティか選択中の為
			entity.partyMode = false;

			if (CheckSelect(allHelpPCharaList [i]))
			{
				entity.InitList(allHelpPCharaList [i], true, 0);
			}
			else
			{
				entity.InitList(allHelpPCharaList [i], false, -1);
			}

			allHelpIconEntityList.Add(entity);
		}

		//フレンドキャラの初期化
		allOtherPCharaList = DataManager.Instance.GetOtherPCharaList();

		foreach(var pChara in allOtherPCharaList)
		{
			var iconObj = CreateGameObject(friendIconPrefab,grid.gameObject);
			iconObj.AddComponent("UIDragScrollView");
			FriendIconButton button = iconObj.GetComponent<FriendIconButton>();
			button.SetData(pChara);
			button.UpdateSelect(CheckSelect(pChara));
			allOtherIconEntityList.Add(button);
		}

		grid.Reposition();
		scrollView.GetComponent<UIScrollView>().ResetPosition();
	}

	//キャラクターアイコンの全選択解除
	public void AllUnSelected()
	{
		foreach(var helpIcon in allHelpIconEntityList)
		{
			helpIcon.Deselect();
		}

		foreach(var otherIcon in allOtherIconEntityList)
		{
			otherIcon.UpdateSelect(false);
		}
	}

	//選択されているかのBOOLを返す
	bool CheckSelect(PChara pChara)
	{
		// With no current choice, no icon counts as selected.
		if (friendIconEntity.pChara == null)
		{
			return false;
		}

		if (friendIconEntity.pChara.id == pChara.id)
		{
			return true;
		}

		return false;
	}

	//IconEntityが押された時に呼ばれるメソッド
	public void SelectIcon(CharaIconEntity icon)
	{

		// A second tap on the selected icon clears the choice. Otherwise every icon in both groups
		// is unselected before the tapped one is chosen.
		if (icon.isSelect)
		{
			icon.Deselect();
			friendIconEntity.SetIcon(null);
			return;
		}

		AllUnSelected();

		friendIconEntity.SetIcon(icon.pChara);
		icon.Select(0);


	}
	public void SelectIcon(FriendIconButton icon)
	{

		// Same single-choice rule as for helper icons, applied to friend buttons.
		if (icon.isSelect)
		{
			icon.UpdateSelect(false);
			friendIconEntity.SetIcon(null);
			return;
		}

		AllUnSelected();

		friendIconEntity.SetIcon(icon.pChara);
		icon.UpdateSelect(true);


	}


	//ヘルプリストを表示する
	public void ShowHelpList()
	{
		GroupHelp.SetActive(true);
		GroupOther.SetActive(false);

		state = State.HELP;
	}

	//フレンドリストを表示する
	public void ShowOtherList()
	{
		GroupHelp.SetActive(false);
		GroupOther.SetActive(true);

		state = State.OTHER;
	}

}
