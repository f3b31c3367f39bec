/*
 * Reports the end of an online battle. Request posts the battle id, the result and is_player1, and
 * a reply with errorCode 0 refreshes six pieces of DataManager state in one pass. As in the other
 * API classes, DataManager.isLoading lets only one request run at a time. Each callback hides the
 * loading screen and clears the flag before telling endRequestListener "OK", "FAILED" or
 * "TIMEOUT", so a listener can start another request from inside its handler.
 */
using UnityEngine;
using WWWKit;

public class OnlineEndApi : MonoBehaviour, WWWCallback {
    /// 通信リスナー
    public delegate void EndRequestListener(string status);
    public event EndRequestListener endRequestListener;

    /// DTO
    [System.NonSerialized]
    public OnlineEndDto dto;

    /// TAG
    private string TAG = "OnlineEndApi";

    /// URL
    private string url = Define.BASE_URL + "battle/online_end/";

    /// タイムアウト
    private int time_out = 10;

    /// 通信成功した際のイベントハンドラ
    void WWWCallback.OnSuccess(string result) {
        // A null body gives "FAILED", and none of DataManager's battle data is touched.
        if (result == null) {
            NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
            NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
            SendListener("FAILED");
            return;
        }
        NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
        dto = new OnlineEndDto(result);
        if (dto.errorCode == 0) {

            // User, character list, online score log, reward list, present and present list all
            // come from the same reply. With a nonzero errorCode, none of them change, yet
            // listeners still receive "OK".
            NHSingletonMonoBehaviour<DataManager>.Instance.SetTUser(dto.tUser);
            NHSingletonMonoBehaviour<DataManager>.Instance.SetTCharaList(dto.tCharaList);
            NHSingletonMonoBehaviour<DataManager>.Instance.SetTOnlineScoreLog(dto.tOnlineScoreLog);
            NHSingletonMonoBehaviour<DataManager>.Instance.SetTRewardList(dto.tRewardList);
            NHSingletonMonoBehaviour<DataManager>.Instance.SetTPresent(dto.tPresent);
            NHSingletonMonoBehaviour<DataManager>.Instance.SetTPresentList(dto.tPresentList);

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
    public void Request(ulong t_online_id, int result, int is_player1) {
        // A second call while any request is pending is dropped without notice.
        if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading == true) { return; }
        NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;

        WWWClient client = gameObject.AddComponent<WWWClient>();
        // Each number is sent as its decimal string; for example, a t_online_id of 42 becomes "42"
        // and a result of 1 becomes "1".
        client.AddData("t_online_id", t_online_id.ToString());
        client.AddData("result", result.ToString());
        client.AddData("is_player1", is_player1.ToString());

        client.Execute(url, time_out, null, this);
        NHSingletonMonoBehaviour<SceneManager>.Instance.ShowLoading();
    }
}
