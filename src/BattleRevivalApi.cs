/*
 * Asks the server to revive a quest's battle and accepts the returned user only if it shows
 * exactly the expected diamond cost. Request claims the shared isLoading flag and shows the
 * loading screen. Each WWWCallback handler hides the screen, releases the flag and notifies
 * endRequestListener with a status string. The parsed BattleRevivalDto stays in dto for listeners
 * to inspect.
 */
using UnityEngine;
using WWWKit;

/// <summary>
/// 通信クラス（バトル短縮）.
/// </summary>
public class BattleRevivalApi : MonoBehaviour, WWWCallback {

	public BattleRevivalDto dto;

	private string TAG = "BattleRevivalApi";
	private string url = Define.BASE_URL + "battle/revival/";
	private int time_out = 10;

	/// <summary>
	/// 通信処理
	/// </summary>
	public void Request(int m_quest_id)
	{
		// Returns silently while any other request holds the shared flag, so no listener is
		// notified.
		if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading)
		{
			return;
		}
		
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;
		
		WWWClient client = gameObject.AddComponent<WWWClient>();
		
		client.AddData("m_quest_id", m_quest_id.ToString());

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

		dto = new BattleRevivalDto(result);
		
		if (dto.errorCode == Define.API_ERROR_CODE_NONE)
		{
			//短縮に必要なダイヤは10
			if (DataManager.Instance.GetTUser().GetHaveDiaNum() == dto.tUser.GetHaveDiaNum() + 10)
			{
				//所持ダイヤが10消費されていたら、セットする
				DataManager.Instance.SetTUser(dto.tUser);
			}
			else
			{
				// After this, dto.errorCode no longer equals API_ERROR_CODE_NONE for listeners,
				// although REQUEST_STATUS_OK is still sent below.
				dto.errorCode = 900001;
			}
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
