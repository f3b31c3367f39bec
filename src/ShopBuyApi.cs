/*
 * Forwards the fields of a purchase receipt to shop/buy_dia and, when the reply's errorCode is 0,
 * puts the returned tUser into DataManager's login data. The shared DataManager.isLoading flag
 * prevents the purchase request from overlapping any other request from these API classes. Each
 * callback hides the loading screen, clears the flag and reports "OK", "FAILED" or "TIMEOUT".
 */
using UnityEngine;
using WWWKit;

public class ShopBuyApi : MonoBehaviour, WWWCallback {
    /// 通信リスナー
    public delegate void EndRequestListener(string status);
    public event EndRequestListener endRequestListener;

    /// DTO
    [System.NonSerialized]
    public ShopBuyDto dto;

    /// TAG
    private string TAG = "ShopBuyApi";

    /// URL
    private string url = Define.BASE_URL + "shop/buy_dia";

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
        dto = new ShopBuyDto(result);
        if (dto.errorCode == 0) {
            // The user is assigned straight onto loginDto.tUser rather than through SetTUser, as
            // the other API classes do.
            NHSingletonMonoBehaviour<DataManager>.Instance.loginDto.tUser = dto.tUser;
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
    public void Request(AbsPrimeManager.ReceiptData receiptData) {
        // While another request is pending, the receipt is not sent and no listener hears about
        // it.
        if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading == true) { return; }
        NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;

        WWWClient client = gameObject.AddComponent<WWWClient>();
        // Replace changes every occurrence of the lowercase prefix, case-sensitively, so
        // "sq_pack1" is sent as "SQ_pack1", while an id already starting with "SQ_" is unchanged.
        client.AddData("product_id", receiptData.product_id.Replace("sq_", "SQ_"));
        // The remaining receipt fields are posted as given, with no check here for null or empty
        // values.
        client.AddData("payload", receiptData.payload);
        client.AddData("signed_data", receiptData.signed_data);
        client.AddData("signature", receiptData.signature);
        client.AddData("receipt", receiptData.receipt);
        

        client.Execute(url, time_out, null, this);
        NHSingletonMonoBehaviour<SceneManager>.Instance.ShowLoading();
    }
}
