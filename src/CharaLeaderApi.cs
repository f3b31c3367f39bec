/*
 * Posts one character id to chara/leader and, on errorCode 0, passes the returned character list
 * to DataManager.SetTCharaList. The shared isLoading flag blocks overlapping requests. Whichever
 * WWWKit callback fires hides the loading screen, clears the flag and sends OK, FAILED or TIMEOUT
 * to endRequestListener.
 */
using UnityEngine;
using System;

public class CharaLeaderApi : MonoBehaviour,WWWKit.WWWCallback
{
	string TAG = "CharaLeaderApi";
	/// <summary>
	/// Holds the last parsed response; it is replaced on each non-null success, even when errorCode
	/// is nonzero.
	/// </summary>
	public CharaLeaderDto dto;

	public delegate void EndRequestListener(string status);
	public event EndRequestListener endRequestListener;
	string url = Define.BASE_URL + "chara/leader";
	int time_out = 10;

	void WWWKit.WWWCallback.OnSuccess (string result){
		if(result==null){
			NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
			NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
			SendListener("FAILED");
			return;
		}
		NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
		dto = new CharaLeaderDto(result);
		// Only the character list changes; the rest of DataManager is left as it was.
		if(dto.errorCode==0){
			NHSingletonMonoBehaviour<DataManager>.Instance.SetTCharaList(dto.tCharaList);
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
		// With no subscriber the status is dropped; the strings sent are OK, FAILED or TIMEOUT.
		if (endRequestListener != null) {
			endRequestListener(status);
		}
	}

	public void Request(UInt64 tCharaId){
		// Skipped calls raise no event, so a caller waiting on endRequestListener gets nothing
		// back for them.
		if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading)
			return;
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;
		
		WWWKit.WWWClient client = gameObject.AddComponent<WWWKit.WWWClient>();
		client.AddData("t_chara_id",tCharaId.ToString());
		client.Execute(url,time_out,null,this);
		
		NHSingletonMonoBehaviour<SceneManager>.Instance.ShowLoading();
		
	}
}
