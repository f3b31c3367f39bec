/*
 * Sends one character id to chara/evol and, when the parsed response has errorCode 0, writes its
 * user, character, deck, accessory and item lists straight into DataManager.loginDto. Request
 * claims the shared DataManager.isLoading flag, adds a WWWClient and shows the loading screen. One
 * of the three WWWKit callbacks then hides the loading screen, releases the flag and reports OK,
 * FAILED or TIMEOUT to endRequestListener.
 */
using UnityEngine;
using System;

public class CharaEvolApi : MonoBehaviour,WWWKit.WWWCallback
{
	string TAG = "CharaEvolApi";
	[NonSerialized]
	public CharaEvolDto dto;

	public delegate void EndRequestListener(string status);
	public event EndRequestListener endRequestListener;
	string url = Define.BASE_URL + "chara/evol";
	int time_out = 10;

	void WWWKit.WWWCallback.OnSuccess (string result){
		// A null body is handled like a failure, so the flag and the loading screen are still
		// released.
		if(result==null){
			NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
			NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
			SendListener("FAILED");
			return;
		}
		NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
		dto = new CharaEvolDto(result);
		// A nonzero errorCode leaves loginDto untouched, but listeners still get OK and must read
		// dto.errorCode themselves.
		if(dto.errorCode==0){
			NHSingletonMonoBehaviour<DataManager>.Instance.loginDto.tUser = dto.tUser;
			NHSingletonMonoBehaviour<DataManager>.Instance.loginDto.tCharaList = dto.tCharaList;
			NHSingletonMonoBehaviour<DataManager>.Instance.loginDto.tDeckList = dto.tDeckList;
			NHSingletonMonoBehaviour<DataManager>.Instance.loginDto.tAccessoriesList = dto.tAccessoriesList;
			NHSingletonMonoBehaviour<DataManager>.Instance.loginDto.tItemList = dto.tItemList;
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

	public void Request(UInt64 tCharaId){
		// While any request holds isLoading, this returns without contacting the server and
		// without notifying listeners.
		if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading)
			return;
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;
		
		WWWKit.WWWClient client = gameObject.AddComponent<WWWKit.WWWClient>();
		client.AddData("t_chara_id",tCharaId.ToString());
		client.Execute(url,time_out,null,this);
		
		NHSingletonMonoBehaviour<SceneManager>.Instance.ShowLoading();
		
	}
}
