/*
 * Saves a party: it sends a deck number and an ordered list of character IDs to the server. On an
 * error-free reply it replaces the cached deck and character lists in DataManager. Request claims
 * the shared isLoading flag and shows the loading screen. Exactly one WWWCallback handler then
 * hides the screen, releases the flag and raises endRequestListener with a status. The parsed
 * CharaChangePartyDto stays in dto.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using WWWKit;

/// <summary>
/// 通信クラス（パーティー変更）.
/// </summary>
public class CharaChangePartyApi : MonoBehaviour, WWWCallback {

	[NonSerialized]
	public CharaChangePartyDto dto;

	private string TAG = "CharaChangePartyApi";
	private string url = Define.BASE_URL + "chara/change_party";
	private int time_out = 10;

	/// <summary>
	/// 通信処理
	/// </summary>
	public void Request(int deck_no, List<ulong> charaIdList)
	{
		// Returns silently while any request holds the shared flag, so the listener is not called.
		if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading)
		{
			return;
		}
		
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;
		
		WWWClient client = gameObject.AddComponent<WWWClient>();
		
		client.AddData("deck_no", deck_no.ToString());

		// Character IDs become numbered keys starting at 1. A list of three IDs sends t_chara_id1,
		// t_chara_id2 and t_chara_id3, in list order; an empty list sends only deck_no.
		for ( int i = 0; i < charaIdList.Count; i++ )
		{
			client.AddData("t_chara_id" + (i+1), charaIdList[i].ToString());
		}

		client.Execute(url, time_out, null, this);
		
		NHSingletonMonoBehaviour<SceneManager>.Instance.ShowLoading();
	}
	
	/// <summary>
	/// 通信処理の終了を知らせるデリゲート.
	/// </summary>
	public delegate void EndRequestListener(string status);
	public event EndRequestListener endRequestListener;
	
	
	/// <summary>
	/// 通信成功時の処理を行う
	/// </summary>
	void WWWCallback.OnSuccess(string result)
	{
		if (result == null)
		{
			NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
			NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
			
			SendListener(Define.REQUEST_STATUS_FAILED);
			return;
		}
		
		NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();

		dto = new CharaChangePartyDto(result);
		
		// Both the deck list and the character list are replaced only when the server reports no
		// error.
		if (dto.errorCode == Define.API_ERROR_CODE_NONE)
		{
			NHSingletonMonoBehaviour<DataManager>.Instance.SetDeckList(dto.tDeckList);
			NHSingletonMonoBehaviour<DataManager>.Instance.SetTCharaList(dto.tCharaList);
		}
		
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
		
		// OK is sent even for a server error code, so listeners must inspect dto.errorCode.
		SendListener(Define.REQUEST_STATUS_OK);
	}
	
	/// <summary>
	/// 通信失敗時の処理を行う
	/// </summary>
	void WWWCallback.OnFaild(string result)
	{
		NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
		
		SendListener(Define.REQUEST_STATUS_FAILED);
	}
	
	/// <summary>
	/// 通信タイムアウト時の処理を行う
	/// </summary>
	void WWWCallback.OnTimeout(string result)
	{
		NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
		
		SendListener(Define.REQUEST_STATUS_TIMEOUT);
	}
	
	/// <summary>
	/// リスナーを反応させる.
	/// </summary>
	private void SendListener(string status) {
		if (endRequestListener != null) {
			//反応を返す
			endRequestListener(status);
		}
	}
}
