/*
 * Reports a won battle (quest, coin, experience, treasure and clear time) to the server. On an
 * error-free reply it refreshes most of the player data cached in DataManager. Request checks and
 * claims the shared isLoading flag, queues the form fields on a new WWWClient and shows the
 * loading screen. Each WWWCallback handler hides the screen, clears the flag and raises
 * endRequestListener with a status. The BattleWinDto stays in dto so listeners can read the error
 * code.
 */
using UnityEngine;
using System;
using WWWKit;

/// <summary>
/// 通信クラス（バトル勝利）.
/// </summary>
public class BattleWinApi : MonoBehaviour, WWWCallback {

	[NonSerialized]
	public BattleWinDto dto;

	private string TAG = "BattleWinApi";
	private string url = Define.BASE_URL + "battle/win/";
	private int time_out = 10;

	/// <summary>
	/// 通信処理
	/// </summary>
	/// <param name="m_quest_id">マスタクエストID.</param>
	/// <param name="money">ゲームコイン.</param>
	/// <param name="exp">経験値.</param>
	/// <param name="tresure">宝箱ID.</param>
	/// <param name="time">クリア経過時間.</param>
	public void Request(int m_quest_id, int money, int exp, int tresure, int time)
	{
		// A request already in progress from any API makes this call return without sending
		// anything or notifying a listener.
		if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading)
		{
			return;
		}
		
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;
		
		WWWClient client = gameObject.AddComponent<WWWClient>();

		client.AddData("m_quest_id", m_quest_id.ToString());
		client.AddData("money", money.ToString());
		client.AddData("exp", exp.ToString());
		client.AddData("tresure", tresure.ToString());
		client.AddData("time", time.ToString());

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
		// A null body counts as a failure: the loading state is cleared and REQUEST_STATUS_FAILED
		// is sent.
		if (result == null)
		{
			NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
			NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
			
			SendListener(Define.REQUEST_STATUS_FAILED);
			return;
		}
		
		NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();

		// Listeners get REQUEST_STATUS_OK whenever a body is parsed. A non-none error code only
		// skips the cache refresh, so listeners must check dto.errorCode.
		dto = new BattleWinDto(result);
		
		if (dto.errorCode == Define.API_ERROR_CODE_NONE)
		{
			NHSingletonMonoBehaviour<DataManager>.Instance.SetTUser(dto.tUser);
			NHSingletonMonoBehaviour<DataManager>.Instance.SetTQuestList(dto.tQuestList);
			NHSingletonMonoBehaviour<DataManager>.Instance.SetTCharaList(dto.tCharaList);
			NHSingletonMonoBehaviour<DataManager>.Instance.SetTPetList(dto.tPetList);
			NHSingletonMonoBehaviour<DataManager>.Instance.SetTAccessoriesList(dto.tAccessoriesList);
			NHSingletonMonoBehaviour<DataManager>.Instance.SetTItemList(dto.tItemList);
			NHSingletonMonoBehaviour<DataManager>.Instance.SetDeckList(dto.tDeckList);

			// The reward lists, ret_next_diff and the present list are stored in DataManager as
			// well, not only left in dto.
			NHSingletonMonoBehaviour<DataManager>.Instance.SetTresureRewordList(dto.tresureRewordList);
			NHSingletonMonoBehaviour<DataManager>.Instance.SetAreaRewordList( dto.areaRewordList );

			NHSingletonMonoBehaviour<DataManager>.Instance.ret_next_diff = dto.ret_next_diff;

			NHSingletonMonoBehaviour<DataManager>.Instance.SetTPresentList(dto.tPresentList);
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
