/*
 * Fetches shop data from the server and keeps the parsed ShopDataDto in dto for listeners to read.
 * Request sets the shared DataManager.isLoading flag, adds a WWWClient to this object and shows
 * the loading screen. The client then calls back one of the three WWWCallback methods. Each of
 * them hides the loading screen, clears the flag and reports OK, FAILED or TIMEOUT through
 * endRequestListener.
 */
using UnityEngine;
using System;
using WWWKit;

public class ShopDataApi : MonoBehaviour, WWWCallback
{
	[NonSerialized]
	public ShopDataDto dto;

	string TAG = "ShopDataApi";
	string url = Define.BASE_URL + "shop/data";
	int time_out = 10;

	public delegate void EndRequestListener(string status);
	public event EndRequestListener endRequestListener;

	void WWWCallback.OnSuccess(string result)
	{
		// A success callback with a null body is reported as FAILED and leaves dto as it was.
		if (result == null)
		{
			NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
			NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
			SendListener("FAILED");
			return;
		}

		NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
		dto = new ShopDataDto(result);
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
		// Every API class here checks this same DataManager flag. While any of their requests is
		// pending, this call returns without sending anything and without notifying listeners.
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
