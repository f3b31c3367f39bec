/*
 * Sends the recovery_bp request and hands the returned user record to DataManager.SetTUser when
 * errorCode is 0. The request cycle is the same as in the other API classes here: Request sets
 * isLoading and shows the loading screen, and every callback path hides it, clears the flag and
 * sends one status string to endRequestListener.
 */
using UnityEngine;
using System;
using WWWKit;

public class ShopRecoveryBPApi : MonoBehaviour, WWWCallback
{
	[NonSerialized]
	public ShopRecoveryBPDto dto;

	string TAG = "ShopRecoveryBPApi";
	string url = Define.BASE_URL + "shop/recovery_bp/";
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
		dto = new ShopRecoveryBPDto(result);
		// A nonzero errorCode leaves DataManager's user untouched, yet listeners still get OK and
		// must check dto.errorCode themselves.
		if (dto.errorCode == 0)
		{
			NHSingletonMonoBehaviour<DataManager>.Instance.SetTUser(dto.tUser);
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
