/*
 * Turns a list of character ids into PChara entries, with the DataManager help character appended
 * last. After a 0.1 second delay, it instantiates one icon per spot in charaIconObjList, one per
 * frame, and gives each icon the PChara at the same index.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using NorveRio;
using NHMoon;

/// -----------------------------------------------------------------------------------
/// BattleResultPartyWnd.cs
/// -----------------------------------------------------------------------------------
public class BattleResultPartyWnd : NHGameObject
{
    //Iconのオブジェクトを配列で把持しておく
	public List<GameObject> charaIconObjList = null;
	//CharaIconのPrefab
	public GameObject charaIconPrefab = null;
	/// <summary>
	/// Index i of this list feeds icon spot i. Empty deck slots are kept as null entries so that
	/// later characters keep their position.
	/// </summary>
	public List<PChara> pCharaList = new List<PChara> ();

	#region Init
	public void Init (List<ulong> t_chara_id_list)
	{
		foreach (ulong t_chara_id in t_chara_id_list) {
			if (t_chara_id == 0) {
				// An id of 0 marks an empty slot; the null entry keeps the list aligned with the
				// icon spots.
				pCharaList.Add (null);
                
			} else {
				TChara tChara = DataManager.Instance.GetTChara (t_chara_id);
				PChara pChara = new PChara (tChara);
				pCharaList.Add (pChara);
			}
		}
		// The help character always goes last; with a four-id deck, it sits at index 4.
		pCharaList.Add (DataManager.Instance.mHelpChara);

		StartCoroutine (CreateIconAsync ());
        
		AddPositionZ (gameObject, 1, true);
	}

	/// <summary>
	/// アイコンの生成
	/// </summary>
	private IEnumerator CreateIconAsync ()
	{
		yield return new WaitForSeconds (0.1f);

		// The loop count comes from the spot list, so pCharaList needs at least that many entries,
		// or the index on the next lines fails.
		for (int i = 0; i < charaIconObjList.Count; i++) {
			GameObject iconSpot = charaIconObjList [i];
			GameObject charaIcon = CreateGameObject (charaIconPrefab, iconSpot);
            
			//作成したCharaIconのEntityに値をセット
			CharaIconEntity_Event entity = charaIcon.GetComponent<CharaIconEntity_Event> ();
			entity.InitParty (pCharaList [i]);
            
			//次のループは、1フレーム待ってから
			yield return null;
		}
	}
	#endregion

	#region Updateメソッド
	void Update ()
	{
	}
    #endregion
}
