/*
 * Fetches the player's own profile into dto without touching DataManager's stored data. Unlike
 * most of these API classes, Request reports whether it actually started, returning false when the
 * shared isLoading flag shows another call in flight. The failure and timeout callbacks also write
 * TAG and the result text to the Unity log before the usual cleanup and status notification.
 */
using UnityEngine;
using WWWKit;

public class ProfileMyUserApi : MonoBehaviour, WWWCallback {
    /// 通信リスナー
    public delegate void EndRequestListener(string status);
    public event EndRequestListener endRequestListener;

    /// DTO
    [System.NonSerialized]
    public ProfileMyUserDto dto;

    /// TAG
    private string TAG = "ProfileMyUserApi";

    /// URL
    private string url = Define.BASE_URL + "profile/my_user";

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
        dto = new ProfileMyUserDto(result);
        // No errorCode check is made, so any non-null body reaches listeners as "OK".
        NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
        SendListener("OK");
    }

    /// 通信失敗した際のイベントハンドラ（通信エラー）
    void WWWCallback.OnFaild(string result) {
        Debug.Log(TAG + " " + result);
        NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
        NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
        SendListener("FAILED");
    }

    /// 通信失敗した際のイベントハンドラ（タイムアウト）
    void WWWCallback.OnTimeout(string result) {
        // The timeout result text is logged with TAG so it can be told apart from other API
        // classes' output.
        Debug.Log(TAG + " " + result);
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
    public bool Request() {
        if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading == true) { Debug.Log("通信中"); return false; }
        Debug.Log("通信開始");
        NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;

        WWWClient client = gameObject.AddComponent<WWWClient>();

        client.Execute(url, time_out, null, this);
        NHSingletonMonoBehaviour<SceneManager>.Instance.ShowLoading();

        // True only means the request was handed to WWWClient; the outcome arrives later through
        // endRequestListener.
        return true;
    }
}
