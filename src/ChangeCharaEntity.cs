/*
 * Builds and keeps a scrollable grid of character or pet icons that several screens use as a
 * picker: party formation, character status, pet status, pet icon and sell. Each Init entry point
 * stores the calling panel and sets the state. It then starts a coroutine that creates icons in
 * batches of twelve per frame, and fills the sort popup. Later, state decides which data list is
 * shown, how CheckSelect judges selection, where SelectIcon forwards a tap and how
 * UpdateAllSelection marks each icon. Sorting moves the existing icon objects into the order
 * DataManager returns instead of recreating them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChangeCharaEntity : NorveRio.NHGameObject
{

	/// <summary>
	/// Sort selector. InitPopUp fills it, and the index of the chosen text is the sort type that
	/// OnChangePopupList stores.
	/// </summary>
	public UIPopupList popUpList;

	//アイコンのオブジェクトを格納するリスト
	public List<CharaIconEntity> allIconEntityList = new List<CharaIconEntity>();

	/// <summary>
	/// AllIconClear empties these fields. CreateIconAsync, InitNoSelected and InitSellList fill
	/// locals with the same names instead, while the pet paths assign allPPetList.
	/// </summary>
	List<PChara> allPCharaList = new List<PChara>();
	List<PPet> allPPetList = new List<PPet>();

	//キャラのアイコンのプレファブ
	public GameObject charaIconPrefab;

	//ステータスの親オブジェクト
	public GameObject scrollView;

	//アイコンの親オブジェクトのグリット
	public UIGrid grid;

	/// <summary>
	/// Shows the owned character count over max_chara. When it is unassigned, UpdateUnitCnt logs an
	/// error instead.
	/// </summary>
	public UILabel UnitCnt;

	public UIButton okButton;

	//今、変更画面が開いた状況の判別をするる変数
	State state = State.STATUS;
	/// <summary>
	/// Through GetSortType, PARTY, STATUS and SELL use the character sort, PET and PET_STATUS the
	/// pet sort, and ACCESSORIES falls through to the accessory sort.
	/// </summary>
	enum State
	{
		PARTY,
		STATUS,
		PET_STATUS,
		PET,
		ACCESSORIES,
		SELL
	};

	/*********************************
	* 各パネルのデータを持っているクラス
	**********************************/

	//パーティ編成のクラス
	public PartyEntity partyEntity;

	//キャラクターのステータスクラス 
	public CharaStatusEntity charaStatusEntity;

	//ペットのステータスクラス
	public PetStatusEntity petStatusEntity;

	//ペットアイコンクラス
	public PetIconEntity petIconEntity;

	//売却クラス
	public SellEntity sellEntity;


	/******************
	*リスナーリスト
	*****************/
	public Action<bool> InitListener = (a) => { };

	static Action<bool> alr;

	//アイコンを変更
	public void ChangeCharaIcon(PChara pChara)
	{

		// Looks up an existing icon by character id. Only when none exists is a new one built,
		// with the same selection rules CreateIconAsync uses, and appended to the end of the grid.
		var charaIconEntity = allIconEntityList.Find(x => x.pChara.id == pChara.id);

		if (charaIconEntity == null)
		{

			var charaIconObj = CreateGameObject(charaIconPrefab, grid.gameObject);
			charaIconObj.AddComponent("UIDragScrollView");
			charaIconEntity = charaIconObj.GetComponent<CharaIconEntity>();

			if (state == State.PARTY)
			{
				// In party mode a character already in the party shows its slot number from
				// GetSelectNum. Another character whose chara_serial matches a party member is
				// shown as not selectable.
				if (CheckSelect(pChara))
				{
					var select_num = partyEntity.GetSelectNum(pChara.id);
					charaIconEntity.InitList(pChara, true, select_num);

				}
				else if (partyEntity.CheckSameChara(pChara.chara_serial))
				{
					charaIconEntity.InitNotSelect(pChara);
				}
				else
				{
					charaIconEntity.InitList(pChara, false, -1);
				}
			}
				else
				{
					// Outside party mode a selected icon gets number 0 instead of a slot number.
					charaIconEntity.partyMode = false;
					if (CheckSelect(pChara))
					{
						charaIconEntity.InitList(pChara, true, 0);
					}
					else
					{
						charaIconEntity.InitList(pChara, false, -1);
					}
				}
			
				allIconEntityList.Add(charaIconEntity);

				grid.Reposition();
			
		}

		// New and existing icons alike receive the passed character object and refresh from it, so
		// a changed character updates in place.
		charaIconEntity.pChara = pChara;
		charaIconEntity.SetPChara();

	}


	/// <summary>
	/// Fills the popup with the options for the current sort family and preselects the stored sort
	/// index, so state must be set before this runs.
	/// </summary>
	private void InitPopUp()
	{
		popUpList.Clear();
		int initSortType = 0;
		switch (GetSortType())
		{
			case 0:
				popUpList.AddItem(Define.SORT_CHARA_MESS_0);
				popUpList.AddItem(Define.SORT_CHARA_MESS_1);
				popUpList.AddItem(Define.SORT_CHARA_MESS_2);
				popUpList.AddItem(Define.SORT_CHARA_MESS_3);
				popUpList.AddItem(Define.SORT_CHARA_MESS_4);
				initSortType = DataManager.Instance.sort_type_chara;
				break;
			case 1:
				popUpList.AddItem(Define.SORT_PET_MESS_0);
				popUpList.AddItem(Define.SORT_PET_MESS_1);
				popUpList.AddItem(Define.SORT_PET_MESS_2);
				initSortType = DataManager.Instance.sort_type_pet;
				break;
			case 2:
				popUpList.AddItem(Define.SORT_ACCESSORY_MESS_0);
				popUpList.AddItem(Define.SORT_ACCESSORY_MESS_1);
				popUpList.AddItem(Define.SORT_ACCESSORY_MESS_2);
				initSortType = DataManager.Instance.sort_type_accessory;
				break;
			default:
				break;
		}

		// The stored sort index must be below the number of options added above, e.g. 0 to 4 for
		// characters or 0 to 2 for pets.
		popUpList.value = popUpList.items[initSortType];
		popUpList.GetComponent<UIButton>().onClickListener += (obj) => { OnClickPopupList(); };
		EventDelegate.Add(popUpList.onChange, OnChangePopupList);

		scrollView.GetComponent<UIScrollView>().momentumAmount = 55f;
	}

	//パーティ編成から呼ばれる
	public void InitParty(PartyEntity partyEntity)
	{
		this.partyEntity = partyEntity;

		// State is set before Init because the icon coroutine and InitPopUp both read it.
		this.state = State.PARTY;

		Init();
		InitPopUp();
	}

	//キャラクター編集から呼ばれる
	public void InitStatus(CharaStatusEntity charaStatusEntity)
	{

		this.charaStatusEntity = charaStatusEntity;

		this.state = State.STATUS;

		Init();

		// Only the status, pet status and sell entry points refresh the count label.
		UpdateUnitCnt();

		InitPopUp();

	}

	//ペット編集から呼ばれる
	public void InitPetStatus(PetStatusEntity petStatusEntity)
	{
		this.petStatusEntity = petStatusEntity;

		this.state = State.PET_STATUS;

		Init();

		UpdateUnitCnt();

		InitPopUp();

	}

	//ペットアイコン編集から呼ばれる
	public void InitPetIcon(PetIconEntity petIconEntity)
	{
		this.petIconEntity = petIconEntity;

		this.state = State.PET;

		// Pet icon mode builds its list with AsyncInitPet rather than the shared coroutine.
		this.StartCoroutine(AsyncInitPet());

		InitPopUp();
	}

	//キャラクターの売却画面から呼ばれる
	public void InitSell(SellEntity sellEntity)
	{

		this.sellEntity = sellEntity;

		this.state = State.SELL;

		// Sell mode builds its list with InitSellList so party members can be locked.
		StartCoroutine(InitSellList());

		UpdateUnitCnt();

		InitPopUp();

	}


	//初期化動作まとめ
	private void Init()
	{
		// StartCoroutine returns after the first step, so most icons appear over later frames,
		// after the caller has already run InitPopUp.
		StartCoroutine(CreateIconAsync());
	}

	public void UpdateUnitCnt()
	{

		TUser tUser = DataManager.Instance.GetTUser();
		if (UnitCnt != null)
		{
			// Example: 38 characters with max_chara 50 shows "38/50". The count always comes from
			// GetTCharaList, even on pet screens.
			UnitCnt.text = DataManager.Instance.GetTCharaList().Count.ToString() + "/" + tUser.max_chara.ToString();
		}
		else
		{
			Debug.LogError("UnitCnt Null!!");
		}
	}

	void UpdatePetCnt()
	{
		// Hides the label instead of showing a pet count.
		UnitCnt.enabled = false;
	}


	//キャラのアイコンリストを作成
	IEnumerator CreateIconAsync()
	{
		var allPCharaList = new List<PChara>();
		var allPPetList = new List<PPet>();

		var count = 0;

		var isList = false;

		// When icons already exist they are reused and re-initialised by position. The icon at
		// index i pairs with the i-th character of the fresh list, so the list's length and order
		// must match those icons.
		if (allIconEntityList.Count > 0)
		{
			isList = true;
		}

		// PARTY and STATUS show characters; every other state that reaches this point shows pets.
		if (state == State.PARTY || state == State.STATUS)
		{

			allPCharaList = DataManager.Instance.GetPCharaList();

			foreach (var pChara in allPCharaList)
			{

				CharaIconEntity entity = null;

				if (isList)
				{
					entity = allIconEntityList[allPCharaList.IndexOf(pChara)];
				}
				else
				{

					var charaIconObj = CreateGameObject(charaIconPrefab, grid.gameObject);
					charaIconObj.AddComponent("UIDragScrollView");

					entity = charaIconObj.GetComponent<CharaIconEntity>();
				}

				if (state == State.PARTY)
				{
					//既にパーティにキャラが居る場合操作不能
					if (CheckSelect(pChara))
					{
						var select_num = partyEntity.GetSelectNum(pChara.id);
						entity.InitList(pChara, true, select_num);
					}
					else if (partyEntity.CheckSameChara(pChara.chara_serial))
					{
						entity.InitNotSelect(pChara);
					}
					else
					{
						entity.InitList(pChara, false, -1);
					}
				}
				else
				{
					entity.partyMode = false;

					if (CheckSelect(pChara))
					{
						entity.InitList(pChara, true, 0);
					}
					else
					{
						entity.InitList(pChara, false, -1);
					}
				}

				// Batching applies only while building new icons. Every twelfth icon (count 11,
				// 23, 35 and so on) repositions the grid, tells listeners false and yields one
				// frame.
				if (!isList)
				{
					allIconEntityList.Add(entity);

					//指定数になったらアイコン並べ替え
					if (count % 12 == 11)
					{
						grid.Reposition();
						// The scroll position is reset only in the first batch, at count 11, so
						// later batches leave the view where the user has it.
						if (count < 12)
						{
							scrollView.GetComponent<UIScrollView>().ResetPosition();
						}

						//パーティ編成のソケット画像をスケール変更
						InitListener(false);

						yield return null;
					}
				}

				// Count rises after the batch check, so count 11 is the twelfth icon.
				count++;

			}
		}
		else
		{
			allPPetList = DataManager.Instance.GetPPetList();

			foreach (var pPet in allPPetList)
			{

				var charaIconObj = CreateGameObject(charaIconPrefab, grid.gameObject);
				charaIconObj.AddComponent("UIDragScrollView");

				CharaIconEntity entity = charaIconObj.GetComponent<CharaIconEntity>();

				if (state == State.PET_STATUS)
				{
					entity.partyMode = false;

					if (CheckSelect(pPet))
					{
						entity.InitPetList(pPet, true, 0);
					}
					else
					{
						entity.InitPetList(pPet, false, -1);
					}

				}

				allIconEntityList.Add(entity);

				//指定数になったらアイコン並べ替え
				if (count % 12 == 11)
				{
					grid.Reposition();
					if (count < 12)
					{
						scrollView.GetComponent<UIScrollView>().ResetPosition();
					}

					//パーティ編成のソケット画像をスケール変更
					InitListener(false);

					yield return null;
				}

				count++;

			}
		}

		// Final layout. With fewer than twelve items no batch ran, so the view is reset here.
		// Example: 5 characters end with count 5, so there is no mid-way yield, one reposition and
		// a reset. After one more frame, listeners receive true to mark completion.
		grid.Reposition();
		if (count < 12)
		{
			scrollView.GetComponent<UIScrollView>().ResetPosition();
		}
		//ロード位置を調整する為
		yield return null;

		//パーティ編成のソケット画像をスケール変更
		InitListener(true);

	}

	public void UpdatePetStatus()
	{
		// Re-reads the pets and re-marks each existing icon by looking up its pet id in the fresh
		// list, then comparing against the edited pet through CheckSelect.
		allPPetList = DataManager.Instance.GetPPetList();

		foreach (var entity in allIconEntityList)
		{
			var pPet = allPPetList.Find(x => x.id == entity.pPet.id);

			if (CheckSelect(pPet))
			{
				entity.InitPetList(pPet, true, 0);
			}
			else
			{
				entity.InitPetList(pPet, false, -1);
			}
		}
	}

	//ペットのアイコンリストを作成
	void InitPet()
	{
		// Synchronous variant: creates every pet icon in one go and repositions once. A selected
		// pet gets -1 as its number, as in AsyncInitPet.
		allPPetList = DataManager.Instance.GetPPetList();

		foreach (var pPet in allPPetList)
		{

			var charaIconObj = CreateGameObject(charaIconPrefab, grid.gameObject);
			charaIconObj.AddComponent("UIDragScrollView");

			CharaIconEntity entity = charaIconObj.GetComponent<CharaIconEntity>();

			entity.partyMode = false;

			if (CheckSelect(pPet))
			{
				entity.InitPetList(pPet, true, -1);
			}
			else
			{
				entity.InitPetList(pPet, false, -1);
			}

			allIconEntityList.Add(entity);

		}

		grid.Reposition();
		scrollView.GetComponent<UIScrollView>().ResetPosition();
	}

	//キャラクターアイコンの全選択解除
	public void InitNoSelected()
	{

		UpdateUnitCnt();

		// Forces party state, then resets every icon to unselected. Existing icons are reused by
		// position as in CreateIconAsync, and the popup is rebuilt at the end.
		state = State.PARTY;

		//キャラクターのリスト
		var allPCharaList = DataManager.Instance.GetPCharaList();

		var isList = false;

		if (allIconEntityList.Count > 0)
		{
			isList = true;
		}

		foreach (var pChara in allPCharaList)
		{

			CharaIconEntity entity = null;

			if (isList)
			{
				entity = allIconEntityList[allPCharaList.IndexOf(pChara)];
			}
			else
			{

				var charaIconObj = CreateGameObject(charaIconPrefab, grid.gameObject);
				charaIconObj.AddComponent("UIDragScrollView");

				entity = charaIconObj.GetComponent<CharaIconEntity>();

				allIconEntityList.Add(entity);

			}

			// Called with false and -1 for every character regardless of party membership, which
			// clears all selection marks.
			entity.InitList(pChara, false, -1);

		}

		grid.Reposition();
		scrollView.GetComponent<UIScrollView>().ResetPosition();

		InitPopUp();

	}


	//ペットアイコン用非同期処理
	IEnumerator AsyncInitPet()
	{

		//ペットのリスト
		allPPetList = DataManager.Instance.GetPPetList();
		// Batches twelve per frame like CreateIconAsync but always creates new icons. The scroll
		// position is also reset after the last icon.
		var count = 0;

		foreach (var pPet in allPPetList)
		{

			var charaIconObj = CreateGameObject(charaIconPrefab, grid.gameObject);
			charaIconObj.AddComponent("UIDragScrollView");

			CharaIconEntity entity = charaIconObj.GetComponent<CharaIconEntity>();

			//ペットのみの表示なので
			entity.partyMode = false;

			if (CheckSelect(pPet))
			{
				entity.InitPetList(pPet, true, -1);
			}
			else
			{
				entity.InitPetList(pPet, false, -1);
			}

			allIconEntityList.Add(entity);

			//指定数になったらアイコン並べ替え
			if (count % 12 == 11)
			{
				grid.Reposition();
				if (count < 12)
				{
					scrollView.GetComponent<UIScrollView>().ResetPosition();
				}

				//パーティ編成のソケット画像をスケール変更
				InitListener(false);

				yield return null;
			}

			count++;

		}

		grid.Reposition();
		scrollView.GetComponent<UIScrollView>().ResetPosition();

		yield return null;

		//パーティ編成のソケット画像をスケール変更
		InitListener(true);

	}

	IEnumerator InitSellList()
	{

		// Every character starts unselected. Characters whose deck or leader value is above zero
		// are then marked not selectable, so they cannot be added to the sale.
		var allPCharaList = DataManager.Instance.GetPCharaList();
		var count = 0;

		foreach (var pChara in allPCharaList)
		{

			var charaIconObj = CreateGameObject(charaIconPrefab, grid.gameObject);
			charaIconObj.AddComponent("UIDragScrollView");

			CharaIconEntity entity = charaIconObj.GetComponent<CharaIconEntity>();

			entity.InitList(pChara, false, -1);

			//選択不可にする処理
			if (pChara.deck > 0 || pChara.leader > 0)
			{
				entity.SetNoSelect(pChara);
			}

			allIconEntityList.Add(entity);

			//指定数になったらアイコン並べ替え
			if (count % 12 == 11)
			{
				grid.Reposition();
				if (count < 12)
				{
					scrollView.GetComponent<UIScrollView>().ResetPosition();
				}

				InitListener(false);

				yield return null;
			}

			count++;


		}

		grid.Reposition();
		scrollView.GetComponent<UIScrollView>().ResetPosition();

		yield return null;

		//パーティ編成のソケット画像をスケール変更
		InitListener(true);

	}


	//選択されているかのBOOLを返す
	bool CheckSelect(PChara pChara)
	{

		// In PARTY, true when any non-null party slot holds this id (empty slots are null). In
		// STATUS, true only for the character being edited. In any other state, including SELL,
		// false.
		if (state == State.PARTY)
		{
			foreach (var p in partyEntity.pCharaList)
			{
				if (p != null)
				{
					if (p.id == pChara.id)
					{
						return true;
					}
				}
			}
		}
		else if (state == State.STATUS)
		{
			if (charaStatusEntity.pChara.id == pChara.id)
			{
				return true;
			}
		}

		return false;
	}

	//選択されているかのBOOLを返す
	bool CheckSelect(PPet pPet)
	{

		// In PET, false when no pet is set and otherwise an id match with the current pet. In
		// PET_STATUS, an id match with the edited pet. Otherwise false.
		if (state == State.PET)
		{
			//ペットなしを選択した際,ここにくる
			if (petIconEntity.pPet == null)
			{
				return false;
			}

			if (pPet.id == petIconEntity.pPet.id)
			{
				return true;
			}
		}
		else if (state == State.PET_STATUS)
		{
			if (petStatusEntity.pPet.id == pPet.id)
			{
				return true;
			}
		}

		return false;
	}

	//IconEntityが押された時に呼ばれるメソッド
	public void SelectIcon(CharaIconEntity icon)
	{
		// Forwards the tap to the owning panel by state, then re-marks every icon. STATUS and
		// PET_STATUS taps only trigger the refresh.
		if (state == State.PARTY)
		{
			partyEntity.UpdateSelectId(icon);
		}
		else if (state == State.PET)
		{
			// Tapping the already selected pet deselects it and clears the pet slot, returning
			// before the refresh.
			if (icon.isSelect)
			{

				icon.Deselect();
				petIconEntity.SetIcon(null);

				return;
			}
			petIconEntity.SetIcon(icon.pPet);
		}
		else if (state == State.SELL)
		{
			// Sell mode toggles membership by the icon's current isSelect, then lets the sell
			// panel refresh its own icons.
			if (icon.isSelect)
			{
				sellEntity.DecSellList(icon.pChara);
			}
			else
			{
				sellEntity.AddSellList(icon.pChara);
			}

			sellEntity.UpdateIconList();
		}

		UpdateAllSelection();

	}

	//全パネルの選択状態を更新
	public void UpdateAllSelection()
	{
		// Works out a number per icon, where -1 means unselected and anything else goes to Select.
		// PARTY and SELL ask their panels by character id. The single-choice states give 0 on an
		// id match.
		foreach (var entity in allIconEntityList)
		{
			var select_num = -1;

			switch (state)
			{
				case State.PARTY:
					select_num = partyEntity.GetSelectNum(entity.pChara.id);
					break;
				case State.STATUS:
					select_num = charaStatusEntity.pChara.id == entity.pChara.id ? 0 : -1;
					break;
				case State.PET_STATUS:
					select_num = petStatusEntity.pPet.id == entity.pPet.id ? 0 : -1;
					break;
				case State.PET:
					select_num = petIconEntity.pPet.id == entity.pPet.id ? 0 : -1;
					break;
				case State.SELL:
					select_num = sellEntity.GetSelectNum(entity.pChara.id);
					break;
				default:
					select_num = -1;
					break;
			}

			if (select_num > -1)
			{
				entity.Select(select_num);
			}
			else
			{

				//売却で他を売却の対象に替えた時
				if (state == State.SELL)
				{

					// In SELL, an unselected party member goes back to not selectable rather than
					// plain deselected.
					if (entity.pChara.deck > 0 || entity.pChara.leader > 0)
					{
						select_num = -1;

						entity.SetNoSelect(entity.pChara);
					}
					else
					{
						entity.Deselect();
					}
				}
				else if (state == State.PARTY)
				{
					// In PARTY, an unselected character sharing a chara_serial with a party member
					// stays blocked.
					if (partyEntity.CheckSameChara(entity.pChara.chara_serial))
					{
						entity.SetNoSelect();
					}
					else
					{
						entity.Deselect();
					}
				}
				else
				{
					entity.Deselect();
				}
			}

		}
	}

	public void AllIconClear()
	{
		// DestroyImmediate removes the icons at once. The lists are then emptied so a later Init
		// creates fresh icons instead of reusing by index.
		foreach (var entity in allIconEntityList)
		{
			//削除
			DestroyImmediate(entity.gameObject);
		}
		allIconEntityList.Clear();
		allPCharaList.Clear();
		allPPetList.Clear();
	}

	// change sortType
	// 最後に選択したpickUpListのindexを取る
	public void OnChangePopupList()
	{
		// The sort type is the position of the chosen text in items, so picking the third option
		// gives 2. It is stored in DataManager and PlayerPrefs before the icons are reordered.
		var sortType = popUpList.items.IndexOf(UIPopupList.current.value);
		switch (GetSortType())
		{
			case 0:
				DataManager.Instance.sort_type_chara = sortType;
				PlayerPrefsUtil.SaveInt(Define.PREFS_KEY_SORT_TYPE_CHARA, sortType);
				SortCharaIcon();
				break;
			case 1:
				DataManager.Instance.sort_type_pet = sortType;
				PlayerPrefsUtil.SaveInt(Define.PREFS_KEY_SORT_TYPE_PET, sortType);
				SortPetIcon();
				break;
			// The accessory sort is only stored; this class reorders nothing for it.
			case 2:
				DataManager.Instance.sort_type_accessory = sortType;
				PlayerPrefsUtil.SaveInt(Define.PREFS_KEY_SORT_TYPE_ACCESSORY, sortType);
				break;
			default:
				break;
		}
	}

	public void SortCharaIcon()
	{
		// Keeps the icon objects, empties the grid's child list and allIconEntityList, then
		// re-adds icons in GetPCharaList order, matching by character id. Position i again pairs
		// with the i-th character, which index-based reuse in CreateIconAsync and InitNoSelected
		// relies on.
		var gos = new List<GameObject>();
		foreach (var entity in allIconEntityList)
		{
			gos.Add(entity.gameObject);
		}

		var pcharaList = DataManager.Instance.GetPCharaList();
		grid.GetChildList().Clear();
		allIconEntityList.Clear();

		foreach (var pchara in pcharaList)
		{
			foreach (var go in gos)
			{
				if (go.GetComponent<CharaIconEntity>().pChara.id == pchara.id)
				{
					grid.AddChild(go.transform);
					allIconEntityList.Add(go.GetComponent<CharaIconEntity>());

				}
			}
		}

		grid.Reposition();
		scrollView.GetComponent<UIScrollView>().ResetPosition();
	}

	public void SortPetIcon()
	{
		// Reorders the grid children into GetPPetList order by pet id. Unlike SortCharaIcon, it
		// leaves allIconEntityList in its previous order.
		var gos = new List<GameObject>();
		foreach (var entity in allIconEntityList)
		{
			gos.Add(entity.gameObject);
		}

		var ppetList = DataManager.Instance.GetPPetList();
		grid.GetChildList().Clear();

		foreach (var ppet in ppetList)
		{
			foreach (var go in gos)
			{
				if (go.GetComponent<CharaIconEntity>().pPet.id == ppet.id)
				{
					grid.AddChild(go.transform);
				}
			}
		}

		grid.Reposition();
		scrollView.GetComponent<UIScrollView>().ResetPosition();
	}

	// 0: キャラ ソート
	// 1: ペット ソート
	// 2: アクセサリー　ソート
	private int GetSortType()
	{
		// PARTY, STATUS and SELL give 0, PET and PET_STATUS give 1, and any other state gives 2.
		// The result picks both the popup options and which stored sort value is read and saved.
		return state == State.PARTY ? 0 :
			   state == State.STATUS ? 0 :
		       state == State.SELL ? 0 :
			   state == State.PET ? 1 :
			   state == State.PET_STATUS ? 1 : 2;

	}


	/// <summary>
	/// Click handler hooked in InitPopUp; its body is empty.
	/// </summary>
	private void OnClickPopupList()
	{
	}

}
