/*
 * Looks up another player's profile by id and keeps the parsed reply in dto only, leaving
 * DataManager's own user data alone. Request posts the id. The shared DataManager.isLoading flag
 * makes the call a no-op while any other request from these API classes is pending. Completion
 * reaches endRequestListener as "OK", "FAILED" or "TIMEOUT" after the loading screen is hidden.
 */
using UnityEngine;
using WWWKit;

public class ProfileOtherUserApi : MonoBehaviour, WWWCallback {
    /// 通信リスナー
    public delegate void EndRequestListener(string status);
    public event EndRequestListener endRequestListener;

    /// DTO
    [System.NonSerialized]
    public ProfileOtherUserDto dto;

    /// TAG
    private string TAG = "ProfileOtherUserApi";

    /// URL
    private string url = Define.BASE_URL + "profile/other_user";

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
        // Each successful call overwrites dto, so a reader should take the data before starting
        // another lookup.
        dto = new ProfileOtherUserDto(result);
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
    public void Request(ulong tUserId) {
        // If another request is pending, this lookup is skipped without any listener callback.
        if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading == true) { return; }
        NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;

        WWWClient client = gameObject.AddComponent<WWWClient>();
        // The id is sent as a decimal string; for example, 1001 becomes "1001".
        client.AddData("t_user_id", tUserId.ToString());
        
        client.Execute(url, time_out, null, this);
        NHSingletonMonoBehaviour<SceneManager>.Instance.ShowLoading();
    }
}
