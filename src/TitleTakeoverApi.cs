/*
 * Carries out a takeover with a unique id and a password. On success it resets local user data and
 * stores the terminal id returned by the server. Request guards on and sets DataManager.isLoading,
 * posts both values through a new WWWClient and shows the loading screen. Every callback hides the
 * loading screen, clears the flag and sends OK, FAILED or TIMEOUT to endRequestListener.
 */
using UnityEngine;
using System;
using WWWKit;

public class TitleTakeoverApi : MonoBehaviour, WWWCallback
{
	[NonSerialized]
	public TitleTakeoverDto dto;

	string TAG = "TitleTakeoverApi";
	string url = Define.BASE_URL + "title/takeover";
	int time_out = 10;

	public delegate void EndRequestListener(string status);
	public event EndRequestListener endRequestListener;

	void WWWCallback.OnSuccess(string result)
	{
		if (result == null)
		{
			NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
			NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
			SendListener("FAILED");
			return;
		}

		NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
		dto = new TitleTakeoverDto(result);
		// Local state changes only on errorCode 0: InitUserData runs first, then the response's
		// t_terminal_id replaces the stored terminal id. On any other code both are left as they
		// were, but listeners still receive OK.
		if (dto.errorCode == 0)
		{
			NHSingletonMonoBehaviour<DataManager>.Instance.InitUserData();
        	PlayerPrefsUtil.SaveString(Define.PREFS_KEY_TERMINAL_ID, dto.t_terminal_id);
		}
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
		SendListener("OK");
	}

	void WWWCallback.OnFaild(string result)
	{
		NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
		SendListener("FAILED");
	}

	void WWWCallback.OnTimeout(string result)
	{
		NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
		SendListener("TIMEOUT");
	}

	private void SendListener(string status)
	{
		if (endRequestListener != null)
		{
			endRequestListener(status);
		}
	}

	public void Request(string unique_id, string password)
	{
		if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading == true)
		{
			return;
		}

		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;

		// These keys match TitleCheckTakeoverApi, so the same unique id and password can be passed
		// first to the check and then here.
		WWWClient client = gameObject.AddComponent<WWWClient>();
		client.AddData("t_user_unique_id", unique_id);
		client.AddData("pass", password);
        client.Execute(url, time_out, null, this);
		NHSingletonMonoBehaviour<SceneManager>.Instance.ShowLoading();
	}
}
