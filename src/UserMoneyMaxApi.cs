/*
 * Requests the money_max endpoint for the user id stored in player prefs. On errorCode 0 it stores
 * the returned user record through DataManager.SetTUser, and the parsed dto stays in a field for
 * listeners. Request guards on and sets the shared isLoading flag, adds a WWWClient and shows the
 * loading screen. Each callback hides the loading screen, clears the flag and sends OK, FAILED or
 * TIMEOUT to endRequestListener.
 */
using UnityEngine;
using System;
using WWWKit;

public class UserMoneyMaxApi : MonoBehaviour, WWWCallback
{
	[NonSerialized]
	public UserMoneyMaxDto dto;

	string TAG = "UserMoneyMaxApi";
	string url = Define.BASE_URL + "unit/money_max";
	int time_out = 10;

	public delegate void EndRequestListener(string status);
	public event EndRequestListener endRequestListener;

	void WWWCallback.OnSuccess(string result)
	{
		// A null body counts as a failure: listeners get FAILED and the previous dto is kept.
		if (result == null)
		{
			NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
			NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
			SendListener("FAILED");
			return;
		}

		NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
		dto = new UserMoneyMaxDto(result);
		// As in ShopRecoveryAPApi, the user record is stored only when errorCode is 0; OK is still
		// sent, so listeners check dto.errorCode themselves.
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
		// A call made while any request is pending is dropped silently, and endRequestListener is
		// not fired for it.
		if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading == true)
		{
			return;
		}

		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;

        // PlayerPrefsUtil.LoadInt supplies the user id, which is posted as its decimal string
        // under t_user_id.
        int user_id = PlayerPrefsUtil.LoadInt(Define.PREFS_KEY_USER_ID);
		WWWClient client = gameObject.AddComponent<WWWClient>();
		client.AddData("t_user_id", user_id.ToString());
        client.Execute(url, time_out, null, this);
		NHSingletonMonoBehaviour<SceneManager>.Instance.ShowLoading();
	}
}
