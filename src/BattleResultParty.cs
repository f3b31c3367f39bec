/*
 * Builds the party icons on the battle result screen. It reads the saved deck number from player
 * prefs, asks DataManager for that deck's character id list, and passes the list to the party
 * window.
 */
using System.Collections.Generic;
using UnityEngine;
using NorveRio;

/// -----------------------------------------------------------------------------------
/// BattleResultParty.cs
/// -----------------------------------------------------------------------------------
public class BattleResultParty : NHGameObject
{
	public BattleResultPartyWnd partyEntityList = null;

	#region Init

	#endregion

	#region Updateメソッド
	//初回起動時に呼ばれる
	//一度だけ呼ばれる
	private void Start ()
	{
	}

	//毎フレーム呼ばれる
	private void Update ()
	{
	}
    #endregion

	/// <summary>
	/// BattleResultPartyWnd.Init appends to its list without clearing it, so a second call adds a
	/// second set of entries behind the first.
	/// </summary>
	public void SetUpPartyIcon ()
	{
		//パーティデッキの番号からパーティデッキ一覧を作成
		List<ulong> t_chara_id_list = DataManager.Instance.GetTCharaIdList (PlayerPrefsUtil.LoadInt (Define.PREFS_KEY_DECK_NO));
		partyEntityList.Init (t_chara_id_list);
	}
}
