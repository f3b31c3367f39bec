/*
 * Posts a password to profile/make_password and, when the reply's errorCode is 0, stores the
 * returned tUser in DataManager. The shared DataManager.isLoading flag keeps this request from
 * overlapping any other request from these API classes. Each callback hides the loading screen,
 * clears the flag and then tells endRequestListener "OK", "FAILED" or "TIMEOUT".
 */
using UnityEngine;
using WWWKit;

public class ProfileMakePasswordApi : MonoBehaviour, WWWCallback {
    /// 通信リスナー
    public delegate void EndRequestListener(string status);
    public event EndRequestListener endRequestListener;

    /// DTO
    [System.NonSerialized]
    public ProfileMakePasswordDto dto;

    /// TAG
    private string TAG = "ProfileMakePasswordApi";

    /// URL
    private string url = Define.BASE_URL + "profile/make_password";

    /// タイムアウト
    private int time_out = 10;

    /// 通信成功した際のイベントハンドラ
    void WWWCallback.OnSuccess(string result) {
        // A null body is reported as "FAILED", and the previous dto stays in place.
        if (result == null) {
            NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
            NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
            SendListener("FAILED");
            return;
        }
        NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
        dto = new ProfileMakePasswordDto(result);
        // Only errorCode 0 updates DataManager. Listeners still get "OK" for any parsed reply and
        // must read dto.errorCode.
        if (dto.errorCode == 0) {

            NHSingletonMonoBehaviour<DataManager>.Instance.SetTUser(dto.tUser);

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
    public void Request(string password) {
        // A call during another pending request is dropped, and the password is not sent.
        if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading == true) { return; }
        NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;

        WWWClient client = gameObject.AddComponent<WWWClient>();
        // The parameter is named password, but it is posted under the form key "pass".
        client.AddData("pass", password);

        client.Execute(url, time_out, null, this);
        NHSingletonMonoBehaviour<SceneManager>.Instance.ShowLoading();
    }
}
