/*
 * Levels up the single character given by tCharaId. When errorCode is 0, it writes both the user
 * record and the character list from the response into DataManager. Request guards on and sets the
 * shared isLoading flag, posts the user id from prefs and the character id, and shows the loading
 * screen. Every callback hides the loading screen, clears the flag and reports OK, FAILED or
 * TIMEOUT.
 */
using UnityEngine;
using System;
using WWWKit;

public class UnitLevelUpApi : MonoBehaviour, WWWCallback
{
	string TAG = "UnitLevelUpApi";
	string url = Define.BASE_URL + "unit/level_up";
	int time_out = 10;
	public UnitLevelUpDto dto;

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
		// The DTO is kept in a field so listeners can read errorCode, as with the other APIs.
		dto = new UnitLevelUpDto(result);
		// The two setters run together or not at all, so on a nonzero errorCode the cached user
		// and the character list both stay unchanged.
		if (dto.errorCode == 0)
		{
            NHSingletonMonoBehaviour<DataManager>.Instance.SetTUser(dto.tUser);
            NHSingletonMonoBehaviour<DataManager>.Instance.SetTCharaList(dto.tCharaList);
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

	public void Request(UInt64 tCharaId)
	{
		if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading == true)
		{
			return;
		}

		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;

        // The user id is read from player prefs under PREFS_KEY_USER_ID, not from DataManager, and
        // both ids are posted as decimal strings.
        int user_id = PlayerPrefsUtil.LoadInt(Define.PREFS_KEY_USER_ID);
		WWWClient client = gameObject.AddComponent<WWWClient>();
		client.AddData("t_user_id", user_id.ToString());
		client.AddData("t_chara_id", tCharaId.ToString());
        client.Execute(url, time_out, null, this);
		NHSingletonMonoBehaviour<SceneManager>.Instance.ShowLoading();
	}
}
