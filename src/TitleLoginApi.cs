/*
 * Logs in, passes the parsed TOPLoginDto to DataManager.SetLogin, and saves the user's name in
 * player prefs. The cycle matches the other API classes here: Request guards on and sets the
 * shared isLoading flag and shows the loading screen, and each callback hides it, clears the flag
 * and reports a status. The time_out of 20 given to Execute is twice the 10 the other classes
 * pass.
 */
using UnityEngine;
using System;
using WWWKit;

public class TitleLoginApi : MonoBehaviour, WWWCallback
{
	[NonSerialized]
	public TOPLoginDto dto;

	string TAG = "TitleLoginApi";
	string url = Define.BASE_URL + "title/login";
	int time_out = 20;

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
        dto = new TOPLoginDto(result);
		// SetLogin gets the dto whatever its contents. Only the name save below depends on tUser
		// being present.
		NHSingletonMonoBehaviour<DataManager>.Instance.SetLogin(dto);
		if (dto.tUser != null)
		{
			// The name is stored Base64-encoded under PREFS_KEY_USER_NAME, so code that reads that
			// key gets the encoded form, not the plain name.
			PlayerPrefsUtil.SaveString(Define.PREFS_KEY_USER_NAME, ConvertUtil.ToBase64(dto.tUser.name));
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

	public void Request()
	{
		if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading == true)
		{
			return;
		}

		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;

        WWWClient client = gameObject.AddComponent<WWWClient>();
        client.Execute(url, time_out, null, this);
		NHSingletonMonoBehaviour<SceneManager>.Instance.ShowLoading();
	}
}
