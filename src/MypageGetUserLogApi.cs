/*
 * Loads the player's log list. Request posts no form data, and a reply with errorCode 0 replaces
 * DataManager's log list through SetTUserLogList. The shared DataManager.isLoading flag blocks
 * overlapping requests from any of these API classes until one of the callbacks clears it.
 * Listeners learn the outcome only as a status string and read the details from dto.
 */
using UnityEngine;
using WWWKit;

public class MypageGetUserLogApi : MonoBehaviour, WWWCallback {
    /// 通信リスナー
    public delegate void EndRequestListener(string status);
    public event EndRequestListener endRequestListener;

    /// DTO
    [System.NonSerialized]
    public MypageGetUserLogDto dto;

    /// TAG
    private string TAG = "MypageGetUserLogApi";

    /// URL
    private string url = Define.BASE_URL + "mypage/get_user_log";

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
        dto = new MypageGetUserLogDto(result);
        // A nonzero errorCode still ends in "OK" below, with DataManager left unchanged, so the
        // listener must check dto.errorCode.
        if (dto.errorCode == 0) {
            
            NHSingletonMonoBehaviour<DataManager>.Instance.SetTUserLogList(dto.tUsrLogList);
            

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
        // With no subscriber, the status is simply discarded.
        if (endRequestListener != null) {
            endRequestListener(status);
        }
    }

    /// 通信リクエスト
    public void Request() {
        // Returning here drops the call silently, and the caller gets no listener callback for it.
        if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading == true) { return; }
        NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;

        // A fresh WWWClient component is added to this GameObject on every request that gets past
        // the guard.
        WWWClient client = gameObject.AddComponent<WWWClient>();

        client.Execute(url, time_out, null, this);
        NHSingletonMonoBehaviour<SceneManager>.Instance.ShowLoading();
    }
}
