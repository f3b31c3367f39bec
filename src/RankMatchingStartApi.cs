/*
 * Starts rank matching with a chosen deck and, on errorCode 0, hands the reply's tOnline and
 * player_num to DataManager.SetTOnline. Request posts both the deck number and an online id. The
 * callbacks hide the loading screen, clear the shared isLoading flag and report a status string,
 * as in the other API classes.
 */
using UnityEngine;
using WWWKit;

public class RankMatchingStartApi : MonoBehaviour, WWWCallback {
    /// 通信リスナー
    public delegate void EndRequestListener(string status);
    public event EndRequestListener endRequestListener;

    /// DTO
    public RankMatchingStartDto dto;

    /// TAG
    private string TAG = "RankMatchingStartApi";

    /// URL
    private string url = Define.BASE_URL + "online/rank_matching_start/";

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
        // The reply is parsed even when it carries an error, so dto.errorCode is available to
        // listeners.
        dto = new RankMatchingStartDto(result);
        if (dto.errorCode == 0) {
            // With a nonzero errorCode, DataManager's online data is not updated, yet listeners
            // still get "OK".
            NHSingletonMonoBehaviour<DataManager>.Instance.SetTOnline(dto.tOnline, dto.player_num);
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
    public void Request(int deck_no, ulong t_online_id = 0) {
        // A matching request made while any other request is pending is dropped silently.
        if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading == true) { return; }
        NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;

        WWWClient client = gameObject.AddComponent<WWWClient>();
        client.AddData("deck_no", deck_no.ToString());
        client.AddData("t_online_id", t_online_id.ToString());

        client.Execute(url, time_out, null, this);
        NHSingletonMonoBehaviour<SceneManager>.Instance.ShowLoading();
    }
}
