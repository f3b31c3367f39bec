/*
 * Changes the player's pet by sending its ID to the server. On an error-free reply it replaces the
 * pet list stored in DataManager.loginDto. Request claims the shared isLoading flag and shows the
 * loading screen; one WWWCallback handler later hides the screen, clears the flag and notifies
 * endRequestListener. The parsed CharaChangePetDto is kept in dto.
 */
using UnityEngine;
using System;
using WWWKit;

/// <summary>
/// 通信クラス（ペット変更）.
/// </summary>
public class CharaChangePetApi : MonoBehaviour, WWWCallback {

	[NonSerialized]
	public CharaChangePetDto dto;

	private string TAG = "CharaChangePetApi";
	private string url = Define.BASE_URL + "chara/change_pet";
	private int time_out = 10;

	/// <summary>
	/// 通信処理
	/// </summary>
	public void Request(ulong tPetId)
	{
		// If any request already holds the shared flag, this call does nothing and no status is
		// reported.
		if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading)
		{
			return;
		}
		
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;
		
		WWWClient client = gameObject.AddComponent<WWWClient>();
		
		client.AddData("t_pet_id", tPetId.ToString());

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
		// A null body counts as a failure and produces REQUEST_STATUS_FAILED.
		if (result == null)
		{
			NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
			NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
			
			SendListener(Define.REQUEST_STATUS_FAILED);
			return;
		}
		
		NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();

		dto = new CharaChangePetDto(result);
		
		if (dto.errorCode == Define.API_ERROR_CODE_NONE)
		{
			// The list is assigned directly on loginDto instead of through a DataManager setter.
			NHSingletonMonoBehaviour<DataManager>.Instance.loginDto.tPetList = dto.tPetList;
		}
		
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
		
		// REQUEST_STATUS_OK is sent even when the server returned an error code.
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
