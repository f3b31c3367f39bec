/*
 * Reports a completed match to online/matching_success/ using DataManager.tOnline.id. On errorCode
 * 0 it stores the opponent-side data derived from the response through SetOtherDto. Request sets
 * the shared isLoading flag and shows the loading screen. Each callback hides the loading screen
 * and clears the flag before sending OK, FAILED or TIMEOUT to endRequestListener.
 */
using UnityEngine;
using System;

public class MatchingSuccessApi : MonoBehaviour,WWWKit.WWWCallback
{
	string TAG = "MatchingSuccessApi";
	public MatchingSuccessDto dto;

	public delegate void EndRequestListener(string status);
	public event EndRequestListener endRequestListener;
	string url = Define.BASE_URL + "online/matching_success/";
	int time_out = 10;

	void WWWKit.WWWCallback.OnSuccess (string result){
		if(result==null){
			NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
			NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
			SendListener("FAILED");
			return;
		}
		NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
		dto = new MatchingSuccessDto(result);
		if(dto.errorCode==0){
			// The whole dto is wrapped in a new OtherDto and handed to SetOtherDto; nothing is
			// stored when errorCode is nonzero, though OK still follows.
			NHSingletonMonoBehaviour<DataManager>.Instance.SetOtherDto(new OtherDto(dto));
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
		// A second call during any pending request returns without an event.
		if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading)
			return;
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;
		
		WWWKit.WWWClient client = gameObject.AddComponent<WWWKit.WWWClient>();
		// Uses the same tOnline id as make_room and matching_cancel, read when Request runs.
		ulong t_online_id = NHSingletonMonoBehaviour<DataManager>.Instance.tOnline.id;
		client.AddData("t_online_id",t_online_id.ToString());
		client.Execute(url,time_out,null,this);
		
		NHSingletonMonoBehaviour<SceneManager>.Instance.ShowLoading();
		
	}
}
