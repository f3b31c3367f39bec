/*
 * Posts the chosen present ids and a get type to mypage/get_present, parses the reply into dto
 * and, when its errorCode is 0, stores the returned tUser in DataManager. Request sets
 * DataManager.isLoading, a flag that every API class here checks first, so only one of these
 * requests is in flight at a time. This object is passed to WWWClient as the callback. Its
 * WWWCallback methods end the call: each hides the loading screen, clears isLoading and tells
 * endRequestListener "OK", "FAILED" or "TIMEOUT".
 */
using UnityEngine;
using WWWKit;

public class MypageGetPresentApi : MonoBehaviour, WWWCallback {
    /// 通信リスナー
    public delegate void EndRequestListener(string status);
    public event EndRequestListener endRequestListener;

    /// DTO
    [System.NonSerialized]
    public MypageGetPresentDto dto;

    /// TAG
    private string TAG = "MypageGetPresentApi";

    /// URL
    private string url = Define.BASE_URL + "mypage/get_present";

    /// タイムアウト
    private int time_out = 10;

    /// 通信成功した際のイベントハンドラ
    void WWWCallback.OnSuccess(string result) {
        // A null body counts as a failure, and dto keeps the value from the previous call.
        if (result == null) {
            NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
            NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
            SendListener("FAILED");
            return;
        }
        NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
        dto = new MypageGetPresentDto(result);
        // "OK" is sent below even when errorCode is nonzero, so listeners must read dto.errorCode
        // to tell a server-side error from success.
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
    public void Request(string id_json,string getType) {
        // A call made while any request is pending returns here at once, and no listener is
        // notified.
        if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading == true) { return; }
        NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;

        WWWClient client = gameObject.AddComponent<WWWClient>();
        client.AddData("t_present_id_json",id_json);
        client.AddData("get_type",getType);

        client.Execute(url, time_out, null, this);
        NHSingletonMonoBehaviour<SceneManager>.Instance.ShowLoading();
    }
}
