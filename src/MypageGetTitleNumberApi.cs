/*
 * Fetches title numbers as JSON with a request that carries no form data, and keeps the parsed
 * reply only in dto, leaving DataManager's stored data untouched. The address depends on the
 * build. When BASE_URL equals BASE_URL_PRODUCTION, a fixed absolute address is used. Otherwise the
 * path is appended to BASE_URL. Like the other API classes, this one guards with the shared
 * isLoading flag and reports "OK", "FAILED" or "TIMEOUT" to endRequestListener after hiding the
 * loading screen.
 */
using UnityEngine;
using WWWKit;

/// <summary>
/// Fetches the title counts from a fixed news URL, or from the GAME_SERVER base when that is set.
/// </summary>
public class MypageGetTitleNumberApi : MonoBehaviour, WWWCallback {
    /// 通信リスナー
    public delegate void EndRequestListener(string status);
    public event EndRequestListener endRequestListener;

    /// DTO
    [System.NonSerialized]
    public MypageGetTitleNumberDto dto;

    /// TAG
    private string TAG = "MypageGetTitleNumberApi";

    /// URL
    private string url = Define.BASE_URL == Define.BASE_URL_PRODUCTION ? "http://news.example:20080/sq2/get_title_number.json" : Define.BASE_URL + "sq2/get_title_number.json";

    /// タイムアウト
    private int time_out = 10;

    /// 通信成功した際のイベントハンドラ
    void WWWCallback.OnSuccess(string result) {
        // A null body is treated like a transport failure, and dto keeps whatever the previous
        // call left there.
        if (result == null) {
            NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
            NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
            SendListener("FAILED");
            return;
        }
        NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
        // No errorCode check happens here, so listeners get "OK" for any non-null body and must
        // inspect the dto themselves.
        dto = new MypageGetTitleNumberDto(result);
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
    public void Request() {
        if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading == true) { return; }
        NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;

        WWWClient client = gameObject.AddComponent<WWWClient>();

        client.Execute(url, time_out, null, this);
        NHSingletonMonoBehaviour<SceneManager>.Instance.ShowLoading();
    }
}
