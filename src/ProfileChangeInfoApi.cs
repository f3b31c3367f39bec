/*
 * Submits a new name and hitokoto for the player. When the reply's errorCode is 0, the returned
 * tUser goes into DataManager and its name is also saved locally in PlayerPrefs. Request and the
 * callbacks follow the same flow as the other API classes. The shared isLoading flag blocks
 * overlapping calls, and each callback hides the loading screen, clears the flag and reports a
 * status string.
 */
using UnityEngine;
using WWWKit;

public class ProfileChangeInfoApi : MonoBehaviour, WWWCallback {
    /// 通信リスナー
    public delegate void EndRequestListener(string status);
    public event EndRequestListener endRequestListener;

    /// DTO
    [System.NonSerialized]
    public ProfileChangeInfoDto dto;

    /// TAG
    private string TAG = "ProfileChangeInfoApi";

    /// URL
    private string url = Define.BASE_URL + "profile/change_info";

    /// タイムアウト
    private int time_out = 10;

    /// 通信成功した際のイベントハンドラ
    void WWWCallback.OnSuccess(string result) {
        if (result == null) {
            NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
            NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
            SendListener("FAILED");
            return;
        }
        NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
        dto = new ProfileChangeInfoDto(result);
        if (dto.errorCode == 0) {
            NHSingletonMonoBehaviour<DataManager>.Instance.SetTUser(dto.tUser);
            // The name from the reply, not the one passed to Request, is Base64-encoded via
            // ConvertUtil and saved under PREFS_KEY_USER_NAME. The stored value therefore changes
            // only when the server returns errorCode 0.
            PlayerPrefsUtil.SaveString(Define.PREFS_KEY_USER_NAME, ConvertUtil.ToBase64(dto.tUser.name));
        }
        NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
        SendListener("OK");
    }

    /// 通信失敗した際のイベントハンドラ（通信エラー）
    void WWWCallback.OnFaild(string result) {
        NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
        NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
        SendListener("FAILED");
    }

    /// 通信失敗した際のイベントハンドラ（タイムアウト）
    void WWWCallback.OnTimeout(string result) {
        NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
        NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
        SendListener("TIMEOUT");
    }

    /// リスナーへの送信
    private void SendListener(string status) {
        if (endRequestListener != null) {
            endRequestListener(status);
        }
    }

    /// 通信リクエスト
    public void Request(string name, string hitokoto) {
        // If any request is pending, the new name is not sent and no status is reported.
        if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading == true) { return; }
        NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;

        WWWClient client = gameObject.AddComponent<WWWClient>();
        // Both values are posted exactly as given, and no check for empty or null strings is made
        // here.
        client.AddData("name", name);
        client.AddData("hitokoto", hitokoto);

        client.Execute(url, time_out, null, this);
        NHSingletonMonoBehaviour<SceneManager>.Instance.ShowLoading();
    }
}
