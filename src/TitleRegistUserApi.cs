/*
 * Registers a user under the given name and saves the terminal id from the response into player
 * prefs. Request guards on and sets the shared DataManager.isLoading flag, posts the name through
 * a new WWWClient and shows the loading screen. Each callback hides the loading screen, clears the
 * flag and reports OK, FAILED or TIMEOUT to endRequestListener.
 */
using UnityEngine;
using System;
using WWWKit;

public class TitleRegistUserApi : MonoBehaviour, WWWCallback
{
	[NonSerialized]
	public TitleRegistUserDto dto;

	string TAG = "TitleRegistUserApi";
	string url = Define.BASE_URL + "title/regist_user";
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
		dto = new TitleRegistUserDto(result);
		// The terminal id is saved for every non-null response with no errorCode check, so
		// PREFS_KEY_TERMINAL_ID is overwritten with whatever tTerminalId the dto holds.
		PlayerPrefsUtil.SaveString(Define.PREFS_KEY_TERMINAL_ID, dto.tTerminalId);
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

	public void Request(string name)
	{
		if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading == true)
		{
			return;
		}

		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;

		WWWClient client = gameObject.AddComponent<WWWClient>();
		// Unlike the unit requests, this request reads no t_user_id from prefs; name is the only
		// field posted.
		client.AddData("name", name);
        client.Execute(url, time_out, null, this);
		NHSingletonMonoBehaviour<SceneManager>.Instance.ShowLoading();
	}
}
