/*
 * Tells the server an online battle is starting by posting the battle id and is_player1, and on
 * errorCode 0 copies the reply's tUser into DataManager. Request and the three WWWCallback methods
 * share DataManager.isLoading with the other API classes. Request sets the flag, and whichever
 * callback runs clears it before notifying listeners.
 */
using UnityEngine;
using WWWKit;

public class OnlineStartApi : MonoBehaviour, WWWCallback {
    /// 通信リスナー
    public delegate void EndRequestListener(string status);
    public event EndRequestListener endRequestListener;

    /// DTO
    [System.NonSerialized]
    public OnlineStartDto dto;

    /// TAG
    private string TAG = "OnlineStartApi";

    /// URL
    private string url = Define.BASE_URL + "battle/online_start/";

    /// タイムアウト
    private int time_out = 10;

    /// 通信成功した際のイベントハンドラ
    void WWWCallback.OnSuccess(string result) {
        // A null body gives "FAILED", just as a transport error would, and dto is not replaced.
        if (result == null) {
            NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
            NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
            SendListener("FAILED");
            return;
        }
        NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
        dto = new OnlineStartDto(result);
        if (dto.errorCode == 0) {

            NHSingletonMonoBehaviour<DataManager>.Instance.SetTUser(dto.tUser);

        }
        // Clearing the flag before SendListener lets a listener start another request from within
        // its handler without being blocked by the guard in Request.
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
    public void Request(ulong t_online_id, int is_player1) {
        // While another request is pending, this returns without queuing the call or notifying
        // anyone.
        if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading == true) { return; }
        NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;

        WWWClient client = gameObject.AddComponent<WWWClient>();
        client.AddData("t_online_id", t_online_id.ToString());
        // Both ids go out as decimal strings, so an is_player1 of 1 becomes "1" and 0 becomes "0".
        client.AddData("is_player1", is_player1.ToString());

        client.Execute(url, time_out, null, this);
        NHSingletonMonoBehaviour<SceneManager>.Instance.ShowLoading();
    }
}
