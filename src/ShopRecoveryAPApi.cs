/*
 * Sends the recovery_ap request and, when the response's errorCode is 0, stores the returned user
 * record in DataManager through SetTUser. Request sets DataManager.isLoading, attaches a new
 * WWWClient and shows the loading screen. Each WWWCallback method hides the loading screen, clears
 * the flag and reports OK, FAILED or TIMEOUT to endRequestListener.
 */
using UnityEngine;
using System;
using WWWKit;

public class ShopRecoveryAPApi : MonoBehaviour, WWWCallback
{
	[NonSerialized]
	public ShopRecoveryAPDto dto;

	string TAG = "ShopRecoveryAPApi";
	string url = Define.BASE_URL + "shop/recovery_ap/";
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
		dto = new ShopRecoveryAPDto(result);
		// OK is sent even when errorCode is nonzero, so listeners must read dto.errorCode to tell
		// a refused recovery from a done one. In that case the cached user stays as it was.
		if (dto.errorCode == 0)
		{
			NHSingletonMonoBehaviour<DataManager>.Instance.SetTUser(dto.tUser);
		}
		// The flag is cleared before SendListener so that a listener can call Request again from
		// inside its handler without being turned away.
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

		// Setting the flag before Execute makes any further Request, from this or another of these
		// API classes, return early until a callback clears it.
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;

        WWWClient client = gameObject.AddComponent<WWWClient>();
        client.Execute(url, time_out, null, this);
		NHSingletonMonoBehaviour<SceneManager>.Instance.ShowLoading();
	}
}
