/*
 * Requests a level-up of one character from chara/strong and, on errorCode 0, stores the returned
 * user and character list through DataManager.SetTUser and SetTCharaList. Request takes the shared
 * isLoading flag and shows the loading screen. The success, failure and timeout callbacks each
 * hide it and clear the flag, then notify endRequestListener with OK, FAILED or TIMEOUT.
 */
using UnityEngine;
using System;

public class CharaStrongApi : MonoBehaviour,WWWKit.WWWCallback
{
	string TAG = "CharaStrongApi";
	public CharaStrongDto dto;

	public delegate void EndRequestListener(string status);
	public event EndRequestListener endRequestListener;
	string url = Define.BASE_URL + "chara/strong";
	int time_out = 10;

	void WWWKit.WWWCallback.OnSuccess (string result){
		// A null body counts as a failure, so listeners see FAILED rather than OK.
		if(result==null){
			NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
			NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
			SendListener("FAILED");
			return;
		}
		NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
		dto = new CharaStrongDto(result);
		// The user is set before the character list; a nonzero errorCode skips both setters but
		// still reports OK.
		if(dto.errorCode==0){
			NHSingletonMonoBehaviour<DataManager>.Instance.SetTUser(dto.tUser);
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
		if (endRequestListener != null) {
			endRequestListener(status);
		}
	}

	public void Request(UInt64 tCharaId, Int32 level_up_num){
		if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading)
			return;
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;
		
		WWWKit.WWWClient client = gameObject.AddComponent<WWWKit.WWWClient>();
		client.AddData("t_chara_id",tCharaId.ToString());
		// level_up_num is sent under the key level as a decimal string.
		client.AddData("level",level_up_num.ToString());
		client.Execute(url,time_out,null,this);
		
		NHSingletonMonoBehaviour<SceneManager>.Instance.ShowLoading();
		
	}
}
