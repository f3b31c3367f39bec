/*
 * Asks the server to check a takeover using a user unique id and a password, without changing any
 * local state. The parsed TitleCheckTakeoverDto is left in dto for listeners. Request guards on
 * and sets DataManager.isLoading and shows the loading screen. The callbacks hide it, clear the
 * flag and report OK, FAILED or TIMEOUT.
 */
using UnityEngine;
using System;
using WWWKit;

public class TitleCheckTakeoverApi : MonoBehaviour, WWWCallback
{
	[NonSerialized]
	public TitleCheckTakeoverDto dto;

	string TAG = "TitleCheckTakeoverApi";
	string url = Define.BASE_URL + "title/check_takeover";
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
		// No errorCode check is made here: dto is replaced for every non-null response, and
		// listeners judge the result from its contents.
		dto = new TitleCheckTakeoverDto(result);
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

		WWWClient client = gameObject.AddComponent<WWWClient>();
		// The two values are posted under the keys t_user_unique_id and pass, the same keys
		// TitleTakeoverApi uses for the actual takeover.
		client.AddData("t_user_unique_id", unique_id);
		client.AddData("pass", password);
        client.Execute(url, time_out, null, this);
		NHSingletonMonoBehaviour<SceneManager>.Instance.ShowLoading();
	}
}
