/*
 * Sends a new set of unit ids for the main deck and, when errorCode is 0, replaces DataManager's
 * deck list with the one the server returns. Request reads the user id from player prefs and the
 * deck number from DataManager.GetMainTDeck, then posts one numbered field per unit. As in the
 * other API classes here, the shared isLoading flag and the loading screen bracket the request,
 * and listeners get a status string.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using WWWKit;

public class UnitChangeDeckApi : MonoBehaviour, WWWCallback
{
    public UnitChangeDeckDto dto;
	string TAG = "UnitChangeDeckApi";
	string url = Define.BASE_URL + "unit/change_deck";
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
		dto = new UnitChangeDeckDto(result);
		if (dto.errorCode == 0)
		{
            // A nonzero errorCode keeps the cached deck list as it was, while OK is still sent.
            NHSingletonMonoBehaviour<DataManager>.Instance.SetDeckList(dto.tDeckList);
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

	public void Request(List<UInt64> unitIdList)
	{
		if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading == true)
		{
			return;
		}

		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;

        // Both lookups happen after isLoading is set. GetMainTDeck must return a deck because
        // deck_no is read from it, and unitIdList must not be null.
        int user_id = PlayerPrefsUtil.LoadInt(Define.PREFS_KEY_USER_ID);
        TDeck tDeck = NHSingletonMonoBehaviour<DataManager>.Instance.GetMainTDeck();
		WWWClient client = gameObject.AddComponent<WWWClient>();
		client.AddData("t_user_id", user_id.ToString());
		client.AddData("deck_no", tDeck.deck_no.ToString());
		// Keys are numbered from 1. For example, a list [12, 34] posts t_chara_id1=12 and
		// t_chara_id2=34. An empty list posts only t_user_id and deck_no.
		for (var i = 0; i < unitIdList.Count; i++)
		{
		    client.AddData("t_chara_id" + (i + 1), unitIdList[i].ToString());
		}
        client.Execute(url, time_out, null, this);
		NHSingletonMonoBehaviour<SceneManager>.Instance.ShowLoading();
	}
}
