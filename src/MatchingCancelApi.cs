/*
 * Cancels matchmaking for the current online session by sending DataManager.tOnline.id to
 * online/matching_cancel/. When the response has errorCode 0, it clears that session with
 * ResetTOnline. Request sets the shared isLoading flag and shows the loading screen. Every
 * callback hides the loading screen and clears the flag, then reports OK, FAILED or TIMEOUT to
 * endRequestListener.
 */
using UnityEngine;
using System;

public class MatchingCancelApi : MonoBehaviour,WWWKit.WWWCallback
{
	string TAG = "MatchingCancelApi";
	public MatchingCancelDto dto;

	public delegate void EndRequestListener(string status);
	public event EndRequestListener endRequestListener;
	string url = Define.BASE_URL + "online/matching_cancel/";
	int time_out = 10;

	void WWWKit.WWWCallback.OnSuccess (string result){
		if(result==null){
			NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
			NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
			SendListener("FAILED");
			return;
		}
		NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
		dto = new MatchingCancelDto(result);
		// ResetTOnline runs only on errorCode 0. A rejected cancel leaves tOnline as it was, so a
		// later Request sends the same id.
		if(dto.errorCode==0){
			NHSingletonMonoBehaviour<DataManager>.Instance.ResetTOnline();
		}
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
		// Dropped silently while another request is in flight; no event fires.
		if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading)
			return;
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;
		
		WWWKit.WWWClient client = gameObject.AddComponent<WWWKit.WWWClient>();
		// The session id is read from DataManager at call time and sent as t_online_id.
		ulong t_online_id = NHSingletonMonoBehaviour<DataManager>.Instance.tOnline.id;
		client.AddData("t_online_id",t_online_id.ToString());
		client.Execute(url,time_out,null,this);
		
		NHSingletonMonoBehaviour<SceneManager>.Instance.ShowLoading();
		
	}
}
