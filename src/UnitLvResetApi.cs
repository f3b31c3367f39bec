/*
 * Asks the server for a level reset for the user id stored in player prefs. When errorCode is 0,
 * it puts the returned character list into DataManager. Request guards on and sets the shared
 * isLoading flag and shows the loading screen, and each callback hides the loading screen, clears
 * the flag and reports OK, FAILED or TIMEOUT.
 */
using UnityEngine;
using WWWKit;

public class UnitLvResetApi : MonoBehaviour, WWWCallback
{
	string TAG = "UnitLvResetApi";
	string url = Define.BASE_URL + "unit/level_reset";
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
		UnitLvResetDto dto = new UnitLvResetDto(result);
        // As in UnitLevelUpApi, the list is applied only when errorCode reports success, so
        // an error response leaves the cached list as it stands.
		if (dto.errorCode == 0)
		{
            NHSingletonMonoBehaviour<DataManager>.Instance.SetTCharaList(dto.tCharaList);
		}
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
		// The dto is a local variable, so listeners cannot read its errorCode. They get only the
		// status string and must look in DataManager for the updated list.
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

        // No character id is sent, unlike UnitLevelUpApi. The t_user_id read from prefs is the
        // only posted field.
        int user_id = PlayerPrefsUtil.LoadInt(Define.PREFS_KEY_USER_ID);
		WWWClient client = gameObject.AddComponent<WWWClient>();
		client.AddData("t_user_id", user_id.ToString());
        client.Execute(url, time_out, null, this);
		NHSingletonMonoBehaviour<SceneManager>.Instance.ShowLoading();
	}
}
