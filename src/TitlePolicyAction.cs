/*
 * Shows the policy screen in one of two modes chosen by the scene parameter: mode 1 shows only OK,
 * and any other value shows Agree and Disagree. Agree requests master data, then goes to the title
 * download scene if any content needs updating, or else straight to the tutorial intro. Disagree
 * and OK go back to the previous scene, and each of the three clears DataManager.isTopWnd first.
 * Escape presses the visible Disagree or OK button while no popup, loading, scene load or quest
 * result is pending.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TitlePolicyAction : RootAction {
    public UIButton agreeButton;
    public UIButton disagreeButton;
    public UIButton okButton;
    public UIButton playruleButton;
    //InsidePopup
    private GameObject popupEntity;

    // Use this for initialization
    private void Start () {
        agreeButton.onClickListener += (obj) => {OnClickAgreeButton();};
        disagreeButton.onClickListener += (obj) => {OnClickDisagreeButton();};
        okButton.onClickListener += (obj) => {OnClickOkButton();};
        playruleButton.onClickListener += (obj) => {OnClickPlayRuleButton();};
        // GetParam must return an integer string; int.Parse throws otherwise.
        ChangeButtonMode(int.Parse(NHSingletonMonoBehaviour<SceneManager>.Instance.GetParam()));
    }

    // Update is called once per frame
    private void Update () {
        // While any of these states is pending, Escape is ignored entirely.
        if (NHSingletonMonoBehaviour<DataManager>.Instance.isPopup) { return;}
        if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading){ return;}
        if (NHSingletonMonoBehaviour<SceneManager>.Instance.isSceneLoad){ return;}
        if (NHSingletonMonoBehaviour<DataManager>.Instance.questResult != null){ return;}

        //Android back button
        if (Input.GetKeyDown(KeyCode.Escape)) {
            // Escape clicks only a button that is active and for which IsButtonEvent is true;
            // Agree has no Escape mapping.
            if(disagreeButton.gameObject.GetActive() && disagreeButton.IsButtonEvent()){
                disagreeButton.Click();
            }else if(okButton.gameObject.GetActive() && okButton.IsButtonEvent()){
                okButton.Click();
            }
        }
    }

    private IEnumerator RequestGetMaster(){
        //Button delay
        yield return new WaitForSeconds (0.18f);
        // The API object is a new bare GameObject, separate from this screen, and is destroyed at
        // the end of the listener.
        GetMasterApi apiObj = new GameObject ().AddComponent<GetMasterApi> ();
        apiObj.endRequestListener += (status) => {
            if (status == "OK") {
                if (apiObj.dto.errorCode == 0) {
                    //Transition by having or not
                    var downloadList = NHSingletonMonoBehaviour<DataManager>.Instance.GetUpdateMDownloadContentsList ();
                    // A non-empty list routes through the download scene, whose Start expects this
                    // same list to have at least one entry.
                    if (downloadList.Count > 0) {
                        NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene (Define.SCENE_TITLE, "download");
                    } else {
                        NHSingletonMonoBehaviour<SceneManager>.Instance.fadeOutDirection.FadeIn(0.3f);
                        SoundManager.Instance.StopBGM(true, Define.BGMFade);
                        // Here the tutorial intro is the only destination, unlike
                        // TitleDownloadAction.MoveScene, which checks stored keys.
                        NHSingletonMonoBehaviour<SceneManager>.Instance.GoToSceneWait (0.5f, Define.SCENE_TUTORIAL, "intro");
                    }
                } else {
                    ShowErrorPopUp(gameObject, apiObj.dto.errorCode,null);
                }
            } else if (status == "TIMEOUT" || status == "FAILED") {
                var entity = CreatePopUp(CommonPopupEntity.ButtonType.YES_NO,gameObject,
                    Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE,Define.POPUP_MESS_REQUEST_TIME_OUT_DETAIL,"str_retry","str_cancel");
                entity.yesButton.onClickListener += (obj) => {
                    SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);
                    entity.Hide();
                    StartCoroutine(RequestGetMaster());
                };
                entity.noButton.onClickListener += (obj) => {
                    SoundManager.Instance.PlaySE (SoundDefine.SE_CANCEL);
                    // Cancel only hides the popup and leaves the screen as it was, so Agree can be
                    // pressed again.
                    entity.Hide();
                };
                entity.Show();
            } else {
                ShowErrorPopUp(gameObject, 900001,null);
            }
            Destroy (apiObj.gameObject);
            return;
        };
        apiObj.Request ();
    }

    //AgreeButton
    private void OnClickAgreeButton(){
        NHSingletonMonoBehaviour<DataManager>.Instance.isTopWnd = false;

        SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);
		StartCoroutine(RequestGetMaster ());
	}

    //DisAgreeButton
    private void OnClickDisagreeButton(){
        NHSingletonMonoBehaviour<DataManager>.Instance.isTopWnd = false;

        SoundManager.Instance.PlaySE (SoundDefine.SE_CANCEL);
		// The title BGM is restarted before going back.
		SoundManager.Instance.PlayBGM (SoundDefine.BGM_TITLE);
        NHSingletonMonoBehaviour<SceneManager>.Instance.PrevScene ();
    }

	// OkButton
    private void OnClickOkButton(){
        NHSingletonMonoBehaviour<DataManager>.Instance.isTopWnd = false;

        SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);
        NHSingletonMonoBehaviour<SceneManager>.Instance.PrevScene ();
    }

    private void OnClickPlayRuleButton(){
        SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);
        Application.OpenURL (Define.URL_LANRITEC_POLICY);
    }

    /// <summary>
    /// Only mode 1 selects the single OK button; every other value, including 0, shows Agree and
    /// Disagree.
    /// </summary>
    private void ChangeButtonMode(int mode){
        if (mode == 1) {
            agreeButton.gameObject.SetActive (false);
            disagreeButton.gameObject.SetActive (false);
            okButton.gameObject.SetActive (true);
        } else {
            agreeButton.gameObject.SetActive (true);
            disagreeButton.gameObject.SetActive (true);
            okButton.gameObject.SetActive (false);
        }
    }
}
