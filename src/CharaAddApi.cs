/*
 * Sends a character ID to the tutorial character-add endpoint and reports completion through
 * endRequestListener. Request claims the shared isLoading flag and shows the loading screen. One
 * WWWCallback handler then hides the screen, clears the flag and sends a status. A successful
 * reply is only parsed into dto; unlike the other request classes here, nothing in DataManager is
 * updated.
 */
using UnityEngine;
using System;
using WWWKit;

/// <summary>
/// 通信クラス（チュートリアル：キャラ追加）.
/// </summary>
public class CharaAddApi : MonoBehaviour, WWWCallback {

	[NonSerialized]
	public CharaAddDto dto;

	private string TAG = "CharaAddApi";
	private string url = Define.BASE_URL + "tutorial/chara_add/";
	private int time_out = 10;

	/// <summary>
	/// 通信処理
	/// </summary>
	public void Request(int m_chara_id)
	{
		// Another request in progress makes this call a silent no-op, with no status ever sent.
		if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading)
		{
			return;
		}
		
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;
		
		WWWClient client = gameObject.AddComponent<WWWClient>();
		
		client.AddData("m_chara_id", m_chara_id.ToString());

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
		// A null body is reported as REQUEST_STATUS_FAILED after the loading state is cleared.
		if (result == null)
		{
			NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
			NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
			
			SendListener(Define.REQUEST_STATUS_FAILED);
			return;
		}
		
		NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();

		// Any server error code is left in dto for listeners to read, since REQUEST_STATUS_OK
		// follows regardless.
		dto = new CharaAddDto(result);
		
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
		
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
