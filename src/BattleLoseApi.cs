/*
 * Sends a lost battle's quest ID, coin and experience to the server through a WWWClient and
 * reports the outcome to subscribers of endRequestListener. Request claims the DataManager-wide
 * isLoading flag and shows the loading screen. Exactly one of the three WWWCallback handlers then
 * hides the screen, releases the flag and calls SendListener. On success the parsed BattleLoseDto
 * is kept in dto, and only an error-free reply replaces the cached user and quest list in
 * DataManager.
 */
using UnityEngine;
using WWWKit;

/// <summary>
/// 通信クラス（バトル失敗）.
/// </summary>
public class BattleLoseApi : MonoBehaviour, WWWCallback {

	public BattleLoseDto dto;

	private string TAG = "BattleLoseApi";
	private string url = Define.BASE_URL + "battle/lose/";
	private int time_out = 10;

	/// <summary>
	/// 通信処理
	/// </summary>
	/// <param name="m_quest_id">マスタクエストID.</param>
	/// <param name="money">ゲームコイン.</param>
	/// <param name="exp">経験値.</param>
	public void Request(int m_quest_id, int money, int exp)
	{
		// While any request from any API class holds the shared flag, this call returns without
		// contacting the server and without raising endRequestListener.
		if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading)
		{
			return;
		}
		
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;
		
		WWWClient client = gameObject.AddComponent<WWWClient>();

		client.AddData("m_quest_id", m_quest_id.ToString());
		client.AddData("money", money.ToString());
		client.AddData("exp", exp.ToString());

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
		// A null body is handled like a transport failure: the loading state is cleared and
		// REQUEST_STATUS_FAILED is sent.
		if (result == null)
		{
			NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
			NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
			
			SendListener(Define.REQUEST_STATUS_FAILED);
			return;
		}
		
		NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();

		dto = new BattleLoseDto(result);
		
		// A non-none error code only skips the DataManager update; REQUEST_STATUS_OK is still sent
		// below, so listeners have to read dto.errorCode themselves.
		if (dto.errorCode == Define.API_ERROR_CODE_NONE)
		{
			NHSingletonMonoBehaviour<DataManager>.Instance.SetTUser(dto.tUser);
			NHSingletonMonoBehaviour<DataManager>.Instance.SetTQuestList(dto.tQuestList);
		}
		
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
