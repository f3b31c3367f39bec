/*
 * Plays the gacha given by mGachaId through gacha/play and exposes the parsed GachaPlayDto to
 * listeners. It writes nothing to DataManager beyond the isLoading flag. Request sets that flag
 * and shows the loading screen. Each WWWKit callback hides the loading screen, clears the flag and
 * reports OK, FAILED or TIMEOUT.
 */
using UnityEngine;
using System;

public class GachaPlayApi : MonoBehaviour,WWWKit.WWWCallback
{
	string TAG = "GachaPlayApi";
	[NonSerialized]
	public GachaPlayDto dto;

	public delegate void EndRequestListener(string status);
	public event EndRequestListener endRequestListener;
	string url = Define.BASE_URL + "gacha/play";
	int time_out = 10;

	void WWWKit.WWWCallback.OnSuccess (string result){
		if(result==null){
			NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
			NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
			SendListener("FAILED");
			return;
		}
		NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
		// The result lives only in dto; no DataManager setter runs here, so any state change is
		// left to the listener.
		dto = new GachaPlayDto(result);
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

	public void Request(Int32 mGachaId){
		// Returns with no event if another request is in flight.
		if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading)
			return;
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;
		
		WWWKit.WWWClient client = gameObject.AddComponent<WWWKit.WWWClient>();
		// The id is sent as m_gacha_id in decimal text.
		client.AddData("m_gacha_id",mGachaId.ToString());
		client.Execute(url,time_out,null,this);
		
		NHSingletonMonoBehaviour<SceneManager>.Instance.ShowLoading();
		
	}
}
