/*
 * Asks online/make_room/ to create a room for the current online session, sending the id held in
 * DataManager.tOnline. The parsed MakeRoomDto is kept in dto, and DataManager is not changed
 * beyond the isLoading flag. Request sets that flag and shows the loading screen. Each callback
 * hides the loading screen, clears the flag and reports OK, FAILED or TIMEOUT.
 */
using UnityEngine;
using System;

public class MakeRoomApi : MonoBehaviour,WWWKit.WWWCallback
{
	string TAG = "MakeRoomApi";
	public MakeRoomDto dto;

	public delegate void EndRequestListener(string status);
	public event EndRequestListener endRequestListener;
	/// <summary>
	/// This URL ends with a slash, unlike the chara and gacha endpoints.
	/// </summary>
	string url = Define.BASE_URL + "online/make_room/";
	int time_out = 10;

	void WWWKit.WWWCallback.OnSuccess (string result){
		if(result==null){
			NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
			NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
			SendListener("FAILED");
			return;
		}
		NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
		// Listeners read dto after OK; no errorCode check is made here.
		dto = new MakeRoomDto(result);
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
		SendListener("OK");
	}
	void WWWKit.WWWCallback.OnFaild (string result){
		NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
		SendListener("FAILED");
   	}
	void WWWKit.WWWCallback.OnTimeout (string result){
		NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
		SendListener("TIMEOUT");
	}

	private void SendListener(String status){
		if (endRequestListener != null) {
			endRequestListener(status);
		}
	}

	public void Request(){
		if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading)
			return;
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;
		
		WWWKit.WWWClient client = gameObject.AddComponent<WWWKit.WWWClient>();
		// The id is read when Request runs, after isLoading has been taken, so it reflects
		// whatever tOnline holds at that moment.
		ulong t_online_id = NHSingletonMonoBehaviour<DataManager>.Instance.tOnline.id;
		client.AddData("t_online_id",t_online_id.ToString());
		client.Execute(url,time_out,null,this);
		
		NHSingletonMonoBehaviour<SceneManager>.Instance.ShowLoading();
		
	}
}
