/*
 * Starts a quest battle on the server and loads the returned battle data into DataManager. It
 * sends the quest, the helper choice and the deck number saved in player preferences. Request
 * claims the shared isLoading flag and shows the loading screen; one WWWCallback handler later
 * hides it, clears the flag and passes a status to endRequestListener. Only an error-free
 * BattleStartDto replaces the cached user, quests, drops, leader lists and rush list.
 */
using UnityEngine;
using System;
using WWWKit;

/// <summary>
/// 通信クラス（バトルスタート）.
/// </summary>
public class BattleStartApi : MonoBehaviour, WWWCallback {

	/// <summary>
	/// NonSerialized keeps this public field out of Unity serialization and the inspector. It is
	/// filled only in OnSuccess.
	/// </summary>
	[NonSerialized]
	public BattleStartDto dto;

	private string TAG = "BattleStartApi";
	private string url = Define.BASE_URL + "battle/start/";
	private int time_out = 10;

	/// <summary>
	/// 通信処理
	/// </summary>
	/// <param name="m_quest_id">マスタクエストID.</param>
	public void Request(int m_quest_id, int friend_use, ulong t_help_user_id, string help_type)
	{
		// If another request is in progress, this call does nothing and no listener callback
		// follows.
		if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading)
		{
			return;
		}
		
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;
		
		WWWClient client = gameObject.AddComponent<WWWClient>();
		
		client.AddData("m_quest_id", m_quest_id.ToString());
		client.AddData("friend_use", friend_use.ToString());
		client.AddData("t_help_user_id", t_help_user_id.ToString());
		client.AddData("help_type", help_type);
		
		// When no helper character is selected, the server receives "0" as m_chara_id.
		if (DataManager.Instance.mHelpChara != null)
		{
			client.AddData("m_chara_id", DataManager.Instance.mHelpChara.m_chara_id.ToString());
		}
		else
		{
			client.AddData("m_chara_id", "0");
		}
		
		// The deck is not a parameter; it is whichever number was last saved under
		// PREFS_KEY_DECK_NO.
		int deck_no = PlayerPrefsUtil.LoadInt(Define.PREFS_KEY_DECK_NO);
		client.AddData("deck_no", deck_no.ToString());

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

		dto = new BattleStartDto(result);
		
		if (dto.errorCode == Define.API_ERROR_CODE_NONE)
		{
			NHSingletonMonoBehaviour<DataManager>.Instance.SetTUser(dto.tUser);
			NHSingletonMonoBehaviour<DataManager>.Instance.SetTQuestList(dto.tQuestList);
			NHSingletonMonoBehaviour<DataManager>.Instance.SetTQuestDrop(dto.tQuestDrop);
			NHSingletonMonoBehaviour<DataManager>.Instance.SetTHelpLeaderList(dto.tHelpLeaderList);
			NHSingletonMonoBehaviour<DataManager>.Instance.SetTOtherLeaderList(dto.tOtherLeaderList);
			
			//ラッシュリストを格納
			NHSingletonMonoBehaviour<DataManager>.Instance.loginDto.mRushList = dto.mRushList;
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
		// This handler notifies the listener before hiding the loading screen and clearing
		// isLoading. A Request made from inside the listener is therefore still blocked by the
		// guard.
		SendListener(Define.REQUEST_STATUS_TIMEOUT);

		NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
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
