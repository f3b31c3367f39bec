/*
 * Asks the server to remove an accessory from a character. On an error-free reply it replaces the
 * accessory list held in DataManager.loginDto. Request claims the shared isLoading flag and shows
 * the loading screen; exactly one WWWCallback handler then hides the screen, clears the flag and
 * raises endRequestListener with a status string. The reply is parsed into the same CharaEquipDto
 * type that CharaEquipApi uses.
 */
using UnityEngine;
using WWWKit;

/// <summary>
/// 通信クラス（武器指示系）.
/// </summary>
public class CharRemoveEquipApi : MonoBehaviour, WWWCallback {

	public CharaEquipDto dto;

	private string TAG = "CharaRemoveEquipApi";
	private string url = Define.BASE_URL + "chara/remove_equip";
	private int time_out = 10;

	/// <summary>
	/// 通信処理
	/// </summary>
	public void Request(ulong beforTAccessoriesId, ulong tCharaId)
	{
		// Returns silently while another request holds the shared flag; no listener is called.
		if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading)
		{
			return;
		}
		
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;
		
		WWWClient client = gameObject.AddComponent<WWWClient>();

		client.AddData("t_chara_id", tCharaId.ToString());
		// The accessory being removed is sent as before_accessories_id, the same key CharaEquipApi
		// uses for the accessory it swaps out.
		client.AddData("before_accessories_id", beforTAccessoriesId.ToString());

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

		dto = new CharaEquipDto(result);
		
		if (dto.errorCode == Define.API_ERROR_CODE_NONE)
		{
			// The server's full list replaces the cached one; no entry is edited locally.
			NHSingletonMonoBehaviour<DataManager>.Instance.loginDto.tAccessoriesList = dto.tAccessoriesList;
		}
		
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
		
		// REQUEST_STATUS_OK is sent even when errorCode is not none, so callers have to check
		// dto.errorCode.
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
