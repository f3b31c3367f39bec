/*
 * Asks shop/check_buy_dia about one shop item by its id and keeps the parsed reply in dto. No
 * DataManager state changes, so the listener decides what to do with the answer. The shared
 * DataManager.isLoading flag blocks the request while any other request from these API classes is
 * pending. Each callback hides the loading screen, clears the flag and sends "OK", "FAILED" or
 * "TIMEOUT".
 */
using UnityEngine;
using WWWKit;

public class ShopCheckBuyApi : MonoBehaviour, WWWCallback {
    /// 通信リスナー
    public delegate void EndRequestListener(string status);
    public event EndRequestListener endRequestListener;

    /// DTO
    [System.NonSerialized]
    public ShopCheckBuyDto dto;

    /// TAG
    private string TAG = "ShopCheckBuyApi";

    /// URL
    private string url = Define.BASE_URL + "shop/check_buy_dia";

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
        dto = new ShopCheckBuyDto(result);
        if (dto.errorCode == 0) {

        }
        // Listeners receive "OK" whatever the errorCode, so dto.errorCode is where a server-side
        // error shows.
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
    public void Request(int mShopId) {
        // A call while another request is pending is dropped without a callback.
        if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading == true) { return; }
        NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;

        WWWClient client = gameObject.AddComponent<WWWClient>();
        // The id goes out as its decimal string; for example, 12 becomes "12".
        client.AddData("m_shop_id", mShopId.ToString());

        client.Execute(url, time_out, null, this);
        NHSingletonMonoBehaviour<SceneManager>.Instance.ShowLoading();
    }
}
