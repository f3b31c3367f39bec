/*
 * Loads the my-page information from mypage/get_mypage_info with no request fields. On errorCode 0
 * it stores the present list, user log list and banner list through their DataManager setters.
 * Request takes the shared isLoading flag and shows the loading screen. Whichever callback fires
 * hides the loading screen, clears the flag and sends OK, FAILED or TIMEOUT to endRequestListener.
 */
using UnityEngine;
using System;

public class MypageGetMypageInfoApi : MonoBehaviour,WWWKit.WWWCallback
{
	string TAG = "MypageGetMypageInfoApi";
	[NonSerialized]
	public MypageGetMypageInfoDto dto;

	public delegate void EndRequestListener(string status);
	public event EndRequestListener endRequestListener;
	string url = Define.BASE_URL + "mypage/get_mypage_info";
	int time_out = 10;

	void WWWKit.WWWCallback.OnSuccess (string result){
		if(result==null){
			NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
			NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
			SendListener("FAILED");
			return;
		}
		NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
		dto = new MypageGetMypageInfoDto(result);
		// All three setters are skipped on a nonzero errorCode, yet OK is still reported.
		if(dto.errorCode==0){
			NHSingletonMonoBehaviour<DataManager>.Instance.SetTPresentList(dto.tPresentList);
			// The user log list comes from the dto field tUsrLogList.
			NHSingletonMonoBehaviour<DataManager>.Instance.SetTUserLogList(dto.tUsrLogList);
			NHSingletonMonoBehaviour<DataManager>.Instance.SetMBannerList(dto.mBannerList);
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
		// Returns with no server call and no event while isLoading is held.
		if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading)
			return;
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;
		
		WWWKit.WWWClient client = gameObject.AddComponent<WWWKit.WWWClient>();
		client.Execute(url,time_out,null,this);
		
		NHSingletonMonoBehaviour<SceneManager>.Instance.ShowLoading();
		
	}
}
