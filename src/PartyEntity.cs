/*
 * Holds one deck as pCharaList, a fixed-length list where null marks an empty slot, and mirrors it
 * into CharaIconEntity children under each holder in charaIconObjList. Init turns stored ids into
 * PChara entries and sums attack, max life and bonus SP. Edits through UpdateSelectId, ClearDeck
 * and SetAdviceDeck change the list in place, then call ResetParty to recompute totals and rebuild
 * every icon.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PartyEntity : NorveRio.NHGameObject
{	
	public UIButton button;
	
	public List<GameObject> charaIconObjList;
	public GameObject charaIconPrefab;
	
	public UISprite partyNumSprite;

	//追加--------
	public UILabel bonusSPLabel;
	public List<PChara> pCharaList = new List<PChara> ();

	public int deck_no;

	int totalAtk;
	int totalLife;

	int bonus_sp;

	//コールバック
	public System.Action<ulong> OnClickPartyIcon = (ulong a) => {};
	public System.Action InitListener = () => {};
	
	public void Init (int deck_no, List<ulong> t_chara_id_list)
	{
		button.LockBackgroundColor (Color.white);
		this.deck_no = deck_no;

		// Entries are appended and the totals are not reset here, so Init expects a fresh
		// component. An id of 0 becomes an empty slot.
		foreach (ulong chara_id in t_chara_id_list) {
			if (chara_id == 0) {
				pCharaList.Add (null);
			} else {
				TChara chara = DataManager.Instance.GetTChara (chara_id);
				PChara pChara = new PChara (chara);
				pCharaList.Add (pChara);
				totalAtk += pChara.atk;
				totalLife += pChara.maxLife;

				//-追加--------
				//合計ボーナスSPの計算
				bonus_sp += pChara.bonus_sp; 
				//---------

			}
		}
		
		// StartCoroutine runs the icon loop at once up to its yield, so the icons exist on return
		// and InitListener fires a frame later.
		StartCoroutine (CreateIconAsync ());

		//追加----
		bonusSPLabel.text = bonus_sp.ToString (); //ボーナスSP更新
		//---------
		
		if (partyNumSprite != null) {
			partyNumSprite.spriteName = Localization.Get ("str_party" + deck_no);
		}

		//モンスター娘の表示Zをパーティ編成と同じに合わせる
		AddPositionZ (this.gameObject, 1);
	}
	
	IEnumerator CreateIconAsync ()
	{
		for (int i = 0; i < charaIconObjList.Count; i ++) {
			GameObject item = charaIconObjList [i];
			GameObject charaIcon = CreateGameObject (charaIconPrefab, item);
			CharaIconEntity entity = charaIcon.GetComponent<CharaIconEntity>();
			// pCharaList needs at least as many entries as charaIconObjList, since slot i reads
			// pCharaList[i].
			entity.InitParty (pCharaList [i], i);
			entity.button.onClickListener += delegate {
				if (entity.pChara != null) {
					OnClickPartyIcon (entity.pChara.id);
				}
			};
		}

		yield return null;
		
		InitListener ();
	}
	
	public void SetIconCollider (bool isEnable)
	{
		for (int i = 0; i < charaIconObjList.Count; i ++) {
			GameObject item = charaIconObjList [i];
			BoxCollider2D collider = item.GetComponentInChildren <BoxCollider2D> ();
			if (collider != null) {
				collider.enabled = isEnable;
			}
		}
	}
	
	public int GetSelectNum (ulong t_chara_id)
	{
		foreach (PChara pc in this.pCharaList) {
			if (pc != null) {
				if (pc.id == t_chara_id)
				{
					// Returns the 0-based slot of the first entry with this id, or -1 when none
					// matches.
					return this.pCharaList.IndexOf (pc);
				}
			}
		}

		return -1;
	}
	
	public void UpdateSelectId (CharaIconEntity icon)
	{
		if (icon.isSelect == true) {
			for(int i = 0; i < this.pCharaList.Count; i++) {
				if (this.pCharaList [i] == null) {
					continue;
				}
				if (this.pCharaList [i].id == icon.pChara.id) {
					this.pCharaList[i] = null;
					// Removing and then appending null keeps the list length while moving later
					// members forward: removing B from [A, B, C, null, null] gives [A, C, null,
					// null, null].
					this.pCharaList.RemoveAt(i);					//削除して末尾に詰める
					this.pCharaList.Add(null);
					break;
				}
			}
		} else {
			#region Snippet 追加候補の娘がすでにパーティ内に同じ娘がいる場合のチェック。
			// A character goes into the first empty slot only when no member shares its serial and
			// the deck is not full. Otherwise the list stays unchanged.
			if (CheckSameChara (icon.pChara.chara_serial) != true)
			{
				if (CheckDeckMax () != true) {
					for(int i = 0; i < this.pCharaList.Count; i++) {
						if (this.pCharaList [i] == null) {
							this.pCharaList [i] = icon.pChara;
							break;
						}
					}
				}
			}
			#endregion
		}

		ResetParty ();
		
	}
	
	public void ClearDeck ()
	{
		for (int i = 0; i < this.pCharaList.Count; i++) {
			this.pCharaList [i] = null;
		}
		
		ResetParty ();

	}


	/// <summary>
	/// デッキの枠がすべて埋まっているとき、trueを返す。
	/// </summary>
	/// <returns><c>true</c>, if deck max was checked, <c>false</c> otherwise.</returns>
	bool CheckDeckMax ()
	{
		int num = 0;
		foreach (PChara pc in this.pCharaList) {
			if (pc != null) {
				num ++; //numがデッキのキャラ数を示す
			}
		}
		// An empty pCharaList counts as full, since 0 equals 0.
		if (num == pCharaList.Count) { //もしPCharaListのカウントがnumのキャラ数と同じであれば
			return true;               //返す
		}

		return false;
	}


	/// <summary>
	/// 渡されてきた serialにより、パーティ内の同じキャラが存在した時、trueを返す。
	/// </summary>
	/// <returns><c>true</c>, if same chara was checked.</returns>
	/// <param name="serial">キャラのチェックするserial</param>
	public bool CheckSameChara (string serial)
	{
		
		foreach (PChara pc in this.pCharaList) {
			if (pc != null) {
				if (pc.chara_serial.Equals(serial)) {
					return true;
				}
			}
		}
		
		return false;
	}


	public void ResetParty ()
	{
		totalAtk = 0;
		totalLife = 0;

		bonus_sp=0; //ボーナスSPリセット
		
		foreach (PChara pc in this.pCharaList) { //更新用foreach文
			if (pc != null) {
				totalAtk += pc.atk;
				totalLife += pc.maxLife;
				bonus_sp += pc.bonus_sp; //手に持ってるボーナスSPだけ計算
			}
		}
		
		for (int i = 0; i < charaIconObjList.Count; i ++) {
			GameObject item = charaIconObjList [i];
			// Unity's Destroy takes effect at the end of the frame, so the old icon sits beside
			// the new one until then.
			foreach (Transform n in item.transform) {
				Destroy (n.gameObject); //子オブジェクトを削除
			}
			GameObject charaIcon = CreateGameObject (charaIconPrefab, item);
			CharaIconEntity entity = charaIcon.GetComponent (typeof (CharaIconEntity)) as CharaIconEntity;
			entity.InitParty (pCharaList [i], i);
			entity.button.onClickListener += delegate {
				if (entity.pChara != null) {
					OnClickPartyIcon (entity.pChara.id);
				}
			};
		}
		// Colliders are switched back on after every rebuild, undoing any earlier
		// SetIconCollider(false).
		SetIconCollider (true);
		bonusSPLabel.text = bonus_sp.ToString (); //ボーナスSP更新
	}


	void Update ()
	{
		
	}
	
	public int GetTotalAtk ()
	{
		return totalAtk;
	}
	
	public int GetTotalLife ()
	{
		return totalLife;
	}
	
	public List<ulong> GetTCharaIdList ()
	{
		List<ulong> parseCharaIds = new List<ulong> ();
		foreach (PChara pc in pCharaList) {
			if (pc != null) {
				parseCharaIds.Add (pc.id);
			} else {
				// Empty slots go back as 0, the same format Init accepts: [A(id 12), null] gives
				// [12, 0].
				parseCharaIds.Add (0);
			}
		}
		
		return parseCharaIds;
	}


	/// <summary>
	/// おすすめのデッキにセットする。
	/// </summary>
	public void SetAdviceDeck ()
	{
		//デッキを全削除
		for (int i = 0; i < this.pCharaList.Count; i++) {
			this.pCharaList [i] = null;
		}

		//所持したキャラリストを取ってくる
		List<PChara> pcList = DataManager.Instance.GetPCharaList ();

		//通常キャラとフレンドキャラに分ける
		List<PChara> normalPCharaList = new List<PChara> ();
		List<PChara> friendPCharaList = new List<PChara> ();
		foreach (PChara pc in pcList) {
			// kind 2 characters are kept apart and only used for the last slot or to fill gaps.
			if (pc.kind == 2) {
				//友情属性のキャラクター
				friendPCharaList.Add (pc);
			} else {
				//友情属性以外のキャラクター
				normalPCharaList.Add (pc);
			}
		}


		//各リストを攻撃力順に並べ替え
		normalPCharaList = normalPCharaList.OrderByDescending (s => s.atk).ToList ();
		friendPCharaList = friendPCharaList.OrderByDescending (s => s.atk).ToList ();

		//通常キャラクターと友情キャラクターを組み合わせておすすめデッキを作成
		List<PChara> comboPCharaList = new List<PChara> ();
		
		//通常キャラの組み合わせで5人パーティーを作る
		foreach (PChara pc in normalPCharaList) {
			//デッキに追加するかのフラグ
			bool is_flag_deck_entry = true; 

			foreach (PChara combopc in comboPCharaList) {
				// Only the first character of each serial is taken, which after the descending
				// sort is its highest-attack copy.
				if (combopc.chara_serial.Equals (pc.chara_serial)) {
					is_flag_deck_entry = false;
					break;
				}
			}
			if (is_flag_deck_entry) { //もし変数がtrueだったら
				//デッキに入れる
				comboPCharaList.Add (pc);//おすすめデッキのエントリーを増やす
			}
			if (comboPCharaList.Count == 5) { //もしエントリーが5人になったら
				break;
			}
		}

		#region Snippet もし通常キャラで5人揃ったら
		if (comboPCharaList.Count == 5) 
		{
			if (friendPCharaList.Count > 0) 
			{ 
				// The replacing character is the strongest one whose serial differs from the other four.
				PChara friendPc = friendPCharaList.FirstOrDefault (f => !comboPCharaList.Take (4).Any (c => c.chara_serial.Equals (f.chara_serial)));
				if (friendPc != null) {
					// With five normal characters, slot 4, the lowest attack of the five, becomes
					// the friend pick.
					comboPCharaList [4] = friendPc;
				}
			}
			#endregion
		} 
		else 
		{
			//友情キャラの組み合わせで5人パーティーを作る
			foreach (PChara pc in friendPCharaList) {
				bool is_flag_deck_entry = true;		 //デッキに追加するかのフラグ

				foreach (PChara combopc in comboPCharaList) {
					if (combopc.chara_serial.Equals (pc.chara_serial)) { //もしcombopcにpcが入ってたら
						is_flag_deck_entry = false;						 //追加しない
						break;
					}
				}
				if (is_flag_deck_entry) {  //もし変数がtrueだったら
					//デッキに入れる
					comboPCharaList.Add (pc);//おすすめデッキのエントリーを増やす
				}
				if (comboPCharaList.Count == 5) {//もしエントリーが5人になったら
					break;
				}
			}
		}
		for (int i = 0; i < comboPCharaList.Count; i++) {
			// Slots past comboPCharaList.Count stay null from the clear above. pCharaList needs at
			// least as many slots as picks, up to five.
			this.pCharaList[i] = comboPCharaList[i];
		}

		//UI等を更新する
		ResetParty ();
	}



}
