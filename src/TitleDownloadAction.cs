/*
 * Downloads, one after another, every entry DataManager reports as needing an update, saving each
 * one and advancing a progress display. After the last item a popup leads to MoveScene, which
 * picks the next scene from stored PlayerPrefs keys. index is the shared cursor: it names the item
 * being requested and counts the items saved. The screen is kept awake during the download, and
 * the system sleep setting is restored before leaving.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TitleDownloadAction : RootAction {
    public ProgressEntity progressEntity;
    private List<MDownloadContents> DLList;
    private int index;
    private DownLoadApi api;

    // Use this for initialization
    private void Start () {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        SoundManager.Instance.PlayBGM(SoundDefine.BGM_DOWNLOAD);
        //Master acquisition - update - ones need to be downloaded
        DLList = NHSingletonMonoBehaviour<DataManager>.Instance.GetUpdateMDownloadContentsList();
        // SetDLApi must run before the first Request so the listener is attached when the first
        // answer arrives.
        SetDLApi ();

        progressEntity.SetData (index, DLList.Count);
        // Expects DLList to be non-empty; an empty list makes DLList[0] throw.
        api.Request (DLList[0].url);
    }

    // Update is called once per frame
    private void Update () {

    }

    /// <summary>
    /// One DownLoadApi component is reused for every item; its single listener advances index and
    /// issues the next Request itself, so the downloads run strictly in sequence.
    /// </summary>
    private void SetDLApi(){
        //Download each content
        api = gameObject.AddComponent<DownLoadApi> ();
        api.endRequestListener += (status) => {
            if (status == "OK") {
                // An OK answer with no bytes neither saves nor requests again, so the sequence
                // stops there.
                if (api.bytes.Length > 0) {
                    ResourcesLoader.SaveAssets (DLList[index], api.bytes);
                    index++;
                    progressEntity.SetData (index, DLList.Count);
                    // With 3 items, the third save makes index 3, equal to Count, which ends the
                    // sequence.
                    if (index == DLList.Count) {
                        //You are done downloading
                        var entity = CreatePopUp(CommonPopupEntity.ButtonType.ONE,gameObject);
                        entity.SetTitleLabel(string.Empty);
                        entity.SetDetailLabel(Define.POPUP_MES_DL_END);
                        entity.yesButton.onClickListener += (obj) => {
                            entity.Hide();
                            StartCoroutine(MoveScene());
                        };
                        entity.Show();
                    } else {
                        api.Request (DLList[index].url);
                    }
                } else {
                }
            } else if (status == "TIMEOUT" || status == "FAILED") {
                //Timeout or Communication error
                string message = Define.POPUP_MESS_REQUEST_TIME_OUT_DETAIL;
                var entity = CreatePopUp(CommonPopupEntity.ButtonType.YES_NO,gameObject,
                    Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE,message,"str_retry","str_cancel");
                entity.yesButton.onClickListener += (obj) => {
                    SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
                    entity.Hide();
                    // The retry requests the same item, since index only advances after a save.
                    api.Request (DLList[index].url);
                };
                entity.noButton.onClickListener += (obj) => {
                    SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
                    ShowGotoTopPopUp();
                    entity.Hide();
                };
                entity.Show();
            } else {

            }
        };
    }

    private IEnumerator MoveScene(){
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        // The system sleep setting is restored before the 2 s wait, and the next scene is chosen
        // only after it.
        yield return new WaitForSeconds (2.0F);
        // No terminal id key leads to the tutorial intro; a terminal id without the tutorial
        // finish key leads to tutorial charaadd with no fade; with both keys the BGM fades out and
        // my page top opens.
        if (PlayerPrefsUtil.CheckKey(Define.PREFS_KEY_TERMINAL_ID)) {
            if (PlayerPrefsUtil.CheckKey(Define.PREFS_KEY_TUTORIAL_FINISH)) {
                SoundManager.Instance.StopBGM(true, Define.BGMFade);
                NHSingletonMonoBehaviour<SceneManager>.Instance.fadeOutDirection.FadeIn(0.3f);
                NHSingletonMonoBehaviour<SceneManager>.Instance.GoToSceneWait (0.5f, Define.SCENE_MYPAGE, "top");
            }
            else{
                NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_TUTORIAL, "charaadd");
            }
        } else {
            SoundManager.Instance.StopBGM(true, Define.BGMFade);
            NHSingletonMonoBehaviour<SceneManager>.Instance.fadeOutDirection.FadeIn(0.3f);
            NHSingletonMonoBehaviour<SceneManager>.Instance.GoToSceneWait (0.5f, Define.SCENE_TUTORIAL, "intro");
        }
    }
}
