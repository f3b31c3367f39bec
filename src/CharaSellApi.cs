/*
 * Sells several characters in one chara/sale request, numbering the id fields from 1. On errorCode
 * 0 it overwrites the user, character and accessory entries of DataManager.loginDto with the
 * response. Request sets the shared isLoading flag and shows the loading screen. Each callback
 * undoes both before reporting OK, FAILED or TIMEOUT.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CharaSellApi : MonoBehaviour,WWWKit.WWWCallback
{
	string TAG = "CharaSellApi";
	[NonSerialized]
	public CharaSellDto dto;

	public delegate void EndRequestListener(string status);
	public event EndRequestListener endRequestListener;
	string url = Define.BASE_URL + "chara/sale";
	int time_out = 10;

	void WWWKit.WWWCallback.OnSuccess (string result){
		if(result==null){
			NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
			NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
			SendListener("FAILED");
			return;
		}
		NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
		dto = new CharaSellDto(result);
		// Each entry is replaced by reference, not merged with the existing lists.
		if(dto.errorCode==0){
			NHSingletonMonoBehaviour<DataManager>.Instance.loginDto.tUser = dto.tUser;
			NHSingletonMonoBehaviour<DataManager>.Instance.loginDto.tCharaList = dto.tCharaList;
			NHSingletonMonoBehaviour<DataManager>.Instance.loginDto.tAccessoriesList = dto.tAccessoriesList;
		}
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
		// OK is sent for any parsed response, including responses carrying a server errorCode.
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

	public void Request(List<ulong> charaIdList){
		if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading)
			return;
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;
		
		WWWKit.WWWClient client = gameObject.AddComponent<WWWKit.WWWClient>();
		// Fields are named in list order: [5, 9] sends t_chara_id1=5 and t_chara_id2=9. An empty
		// list sends no id fields at all.
		for (int i = 0; i < charaIdList.Count; i++) {
			client.AddData("t_chara_id"+(i+1),charaIdList[i].ToString());
		}
		client.Execute(url,time_out,null,this);
		
		NHSingletonMonoBehaviour<SceneManager>.Instance.ShowLoading();
		
	}
}
