/*
 * Fetches master data from title/get_master, parses it as a TOPLoginDto with the second
 * constructor argument true, and hands it to DataManager.SetLogin. The same isLoading and
 * loading-screen pairing as the other request components applies. Request sets both, and each
 * callback clears them before reporting OK, FAILED or TIMEOUT.
 */
using UnityEngine;
using System;

public class GetMasterApi : MonoBehaviour,WWWKit.WWWCallback
{
	string TAG = "GetMasterApi";
	[NonSerialized]
	public TOPLoginDto dto;

	public delegate void EndRequestListener(string status);
	public event EndRequestListener endRequestListener;
	string url = Define.BASE_URL + "title/get_master";
	/// <summary>
	/// Twice the time_out value used by the other text requests here.
	/// </summary>
	int time_out = 20;

	void WWWKit.WWWCallback.OnSuccess (string result){
		if(result==null){
			NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
			NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
			SendListener("FAILED");
			return;
		}
		NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
		dto = new TOPLoginDto(result,true);
		// SetLogin runs for every non-null response; unlike the trade and character calls, there
		// is no errorCode check.
		NHSingletonMonoBehaviour<DataManager>.Instance.SetLogin(dto);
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
		// The call is ignored with no event while another request holds isLoading.
		if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading)
			return;
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;
		
		WWWKit.WWWClient client = gameObject.AddComponent<WWWKit.WWWClient>();
		client.Execute(url,time_out,null,this);
		
		NHSingletonMonoBehaviour<SceneManager>.Instance.ShowLoading();
		
	}
}
