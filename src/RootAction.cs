/*
 * Base scene controller for the UI: Awake sizes the UI roots to the screen aspect, finds or
 * creates a persistent Root object, and loads three popup prefabs that the popup helpers later
 * instantiate. The popup helpers build CommonPopupEntity dialogs from those prefabs and wire
 * button listeners that play a sound, hide the dialog and report back through the virtual hooks
 * EndPopup, EndAPHeal, EndBPHeal and NoDiaToShop. These hooks are empty here, so a subclass
 * overrides them to react. AP and BP recovery run as coroutines that create a temporary API
 * object, wait for its status callback, then branch on success, server error code, or timeout with
 * a retry dialog. Update and OnApplicationPause check SceneManager for loading errors and for when
 * to reload the user.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NorveRio;

public class RootAction : NHGameObject {
    /// <summary>
    /// Found by the name "Root" or created from a prefab in Awake; SetRootScale copies uiRoot's
    /// scale onto it.
    /// </summary>
    GameObject root;
    /// <summary>
    /// Optional: stays null when the scene has no object named "Footer Root", and Awake then skips
    /// the footer setup.
    /// </summary>
    GameObject footer_root;
    UIRoot uiRoot;
    /// <summary>
    /// These three prefab assets are loaded in Awake and kept out of Unity serialization; the popup
    /// helpers instantiate copies of them under a target object.
    /// </summary>
    [NonSerialized]
    public GameObject errorPopUpEntity;
    [NonSerialized]
    public GameObject singlePopUpEntity;
    [NonSerialized]
    public GameObject popUpEntity;

    /// <summary>
    /// Set by SearchZENNEMEXMgr and left null when no object named ZENNEMEXMgr exists, so every use
    /// must null-check it.
    /// </summary>
    cZENNEMEXMgr m_ZENNEMEXMgr;     //snk管理
    bool m_ShowMoreApp;   //MoreAppを押すと、一気に進む時間を長めに取る用のフラグ

    /// <summary>
    /// The action last passed to ExecFunctionWait; an empty delegate until then.
    /// </summary>
    protected Action callFunc = delegate () { };

    private static Action aft;

    /// <summary>
    /// Lazy lookup: while the field is still null, each access searches again, so this can still
    /// return null if the manager never appears.
    /// </summary>
    public cZENNEMEXMgr GetZENNEMEX
    {
        get
        {
            if (m_ZENNEMEXMgr == null)
            {
                SearchZENNEMEXMgr();  //snkmgrをここで再検索
            }
            return m_ZENNEMEXMgr;
        }
    }

    public bool MoreAppFlg
    {
        get
        {
            return m_ShowMoreApp;
        }
        set
        {
            this.m_ShowMoreApp = value;
        }
    }

    /// <summary>
    /// Runs before this object's Start, so a subclass calling SceneManager.Init in Start sees the
    /// UI roots sized and the popup prefabs loaded.
    /// </summary>
    private void Awake() {
        SearchZENNEMEXMgr();
        MoreAppFlg = false;
        Application.targetFrameRate = Define.APP_FPS;
        // timeScale is global and survives scene loads, so it is set back to normal speed for
        // every scene that uses this class.
        Time.timeScale = 1;
        // Requires an object named "UI Root" with a UIRoot component; Find returns null otherwise,
        // and the chained GetComponent call then fails.
        uiRoot = GameObject.Find("UI Root").GetComponent<UIRoot> ();
        uiRoot.scalingStyle = UIRoot.Scaling.ConstrainedOnMobiles;
        // Aspects below 1.43, e.g. 1.33, fix the width at 1024 and let the height follow; from
        // 1.43 upward, the height is fixed instead.
        if (ScreenUtil.GetAspect () < 1.43f) {
            uiRoot.manualWidth = 1024;
            uiRoot.fitWidth = true;
            uiRoot.fitHeight = false;
            //縦が超長い人が多いから.
            if (GameObject.Find ("FramePanel") == null) {
                var framePanel = CreateGameObject ("Prefabs/UI/ja/Panel/Common/FramePanel", gameObject);
                AddPositionY (framePanel, -20000);
            }
        } else {
            // Worked example: with manualHeight 640 and aspect 1.78, manualWidth is (int)1139.2 =
            // 1139, so the width matches the screen and the height drives scaling.
            uiRoot.manualWidth = (int)(uiRoot.manualHeight * ScreenUtil.GetAspect ());
            uiRoot.fitHeight = true;
            uiRoot.fitWidth = false;
        }
        footer_root = GameObject.Find ("Footer Root");
        // The footer root follows the same 1.43 rule, except that on wide screens its manualWidth
        // is left as it was.
        if(footer_root != null){
            UIRoot t_uiRoot = footer_root.GetComponent<UIRoot> ();
            t_uiRoot.scalingStyle = UIRoot.Scaling.ConstrainedOnMobiles;
            if (ScreenUtil.GetAspect () < 1.43f) {
                t_uiRoot.manualWidth = 1024;
                t_uiRoot.fitWidth = true;
                t_uiRoot.fitHeight = false;
            } else {
                t_uiRoot.fitHeight = true;
                t_uiRoot.fitWidth = false;
            }
        }
        // Only the first scene to reach here creates Root and marks it DontDestroyOnLoad; later
        // Awakes find that same object by name and reuse it.
        root = GameObject.Find("Root");
        if (root == null) {
            root = CreateGameObject("Prefabs/Action/Root", null);
            DontDestroyOnLoad(root);
        }
        // このままだと初回のHTTPリクエストでUIRootNrのLocalScaleがNaNになるレアケースがあるのでわずかに遅らせる
        Invoke("SetRootScale", 0.05f);
        // The as cast yields null for a missing path or a non-GameObject asset, and that null is
        // what the popup helpers later pass to CreateGameObject.
        errorPopUpEntity = Resources.Load("Prefabs/Entity/PopUp/ErrorPopUpEntity") as GameObject;
        popUpEntity = Resources.Load("Prefabs/Entity/PopUp/PopUpEntity(Prefab)") as GameObject;
        singlePopUpEntity = Resources.Load("Prefabs/Entity/PopUp/PopUpSingleEntity(Prefab)") as GameObject;
    }

    /// <summary>
    /// Looks the manager up by object name; when nothing is found, the field is left unchanged, so
    /// a reference found earlier is kept.
    /// </summary>
    private void SearchZENNEMEXMgr()
    {
        var obj = GameObject.Find("ZENNEMEXMgr");
        if (obj != null)
        {
            m_ZENNEMEXMgr = obj.GetComponent<cZENNEMEXMgr>();
        }
    }

    /// <summary>
    /// Copies the UI root's current scale onto the persistent Root, so both scale the same.
    /// </summary>
    private void SetRootScale () {
        Vector3 s = uiRoot.transform.localScale;
        SetScale (root, s.x, s.y, s.z);
    }

    /// <summary>
    /// Checked every frame. This class never sets IsLoadingErr or isPopup, so whether the error
    /// popup is shown again on the next frame depends on those values changing after these calls.
    /// </summary>
    public void Update() {
        if (SceneManager.Instance.IsLoadingErr () && !DataManager.Instance.isPopup) {
            SceneManager.Instance.ShowLoadingErrPopup ();
            // 900001 is not in ShowErrorPopUp's switch, so it gets the generic popup with its text
            // taken from ApiErrorCode.
            ShowErrorPopUp (gameObject, 900001);
        }
    }

    #region Popup
    /// <summary>
    /// 単一のクローズボタン付きポップアップを生成して表示
    /// </summary>
    /// <param name="title">Title.</param>
    /// <param name="detail">Detail.</param>
    public void ShowSingleClosePopUp (string title, string detail) {
        // Always uses the single-button prefab. The close handler only hides the popup and, unlike
        // the other dialogs, calls no EndPopup hook.
        CommonPopupEntity popupEntity = CreateGameObject (singlePopUpEntity, gameObject).GetComponent<CommonPopupEntity> ();
        popupEntity.SetTitleLabel (title);
        popupEntity.SetDetailLabel (detail);
        popupEntity.yesButton.onClickListener += (GameObject obj) => {
            SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);
            popupEntity.Hide ();
        };
        popupEntity.Show ();
    }

    /// <summary>
    /// True once the number of owned characters reaches or passes the user's max_chara; e.g. 100
    /// owned with a max of 100 returns true.
    /// </summary>
    public bool CheckCharaMax () {
        int num = DataManager.Instance.GetTCharaList ().Count;
        return num >= DataManager.Instance.GetTUser ().max_chara;
    }

    public void ShowCharaMaxPopUp () {
        // Appends the count in red markup; e.g. 98 of 100 shows 98 in red followed by /100.
        string currentCharaNumTag = "\n\n現在の所持キャラ [ff0000]" + DataManager.Instance.GetTCharaList ().Count + "[-]/" + DataManager.Instance.GetTUser ().max_chara;
        // Type 2 selects the two-button prefab, and the two sprite names relabel its yes and no
        // buttons.
        CommonPopupEntity popupEntity = CreatePopUp (2, gameObject, Define.POPUP_MES_PURCHASE_ERROR_CHARA_MAX_TITLE, Define.POPUP_MES_PURCHASE_ERROR_CHARA_MAX_DETAIL + currentCharaNumTag, "str_addframe", "str_sell");
        popupEntity.yesButton.onClickListener += (GameObject obj) => {
            SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);
            popupEntity.Hide ();
            // The scene change goes through CharaMaxCallback, so it is delayed rather than made
            // inside the click handler.
            StartCoroutine (CharaMaxCallback (true));
        };
        popupEntity.noButton.onClickListener += (GameObject obj) => {
            SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);
            popupEntity.Hide ();
            StartCoroutine (CharaMaxCallback (false));
        };
        popupEntity.Show ();
    }

    /// <summary>
    /// Waits 0.28 seconds, then yes goes to the shop top and no goes to the unit sell screen.
    /// </summary>
    IEnumerator CharaMaxCallback (bool isYes) {
        yield return new WaitForSeconds (0.28f);
        if (isYes) {
            SceneManager.Instance.GoToScene (Define.SCENE_SHOP, "top");
        } else {
            SceneManager.Instance.GoToScene (Define.SCENE_UNIT, "sell");
        }
    }

    /// <summary>
    /// Known resource-shortage codes go to their own dialogs, which are always placed under this
    /// object. Every other code, including 900001, gets the generic single-button popup under
    /// target. endListener is called only from that generic branch.
    /// </summary>
    public void ShowErrorPopUp (GameObject target, int error_code, Action endListener = null) {
        switch (error_code) {
        case 109001:
            // false selects the not-enough-AP wording rather than the wording used when the dialog
            // is opened from a button.
            ShowNoAPPopUp (false);
            break;
        case 109011:
        // These three codes share the BP shortage dialog.
        case 109002:
        case 114007:
            ShowNoBPPopUp (false);
            break;
        case 113005:
            ShowNoApHealDialog ();
            break;
        case 113007:
            ShowNoBpHealDialog ();
            break;
        case 113009:
            ShowNoAddCharaDialog ();
            break;
        case 109009:
            ShowNoDiaPopUp ();
            break;
        default:
            var popupEntity = CreateGameObject (singlePopUpEntity, target).GetComponent<CommonPopupEntity> ();
            ApiErrorCode error = ApiErrorCode.GetError(error_code);
            popupEntity.SetTitleLabel (error.title);
            popupEntity.SetDetailLabel (error.detail);
            // The error's method string decides what closing does. A value that matches none of
            // the branches hides nothing, but EndPopup(true) and endListener still run.
            popupEntity.yesButton.onClickListener += (GameObject obj) => {
                SoundManager.Instance.PlaySE (SoundDefine.SE_CANCEL);
                if (error.method.Equals ("CLOSE")) {
                    popupEntity.Hide ();
                } else if (error.method.Equals ("GOTOP")) {
                    popupEntity.Hide ();
                    // GOTOP and GOMYPAGE both fade and stop the BGM, then change scene after 0.5
                    // seconds.
                    SceneManager.Instance.fadeOutDirection.FadeIn ();
                    SoundManager.Instance.StopBGM (true, Define.BGMFade);
                    SceneManager.Instance.GoToSceneWait (0.5f, Define.SCENE_TITLE, "top");
                } else if (error.method.Equals ("GOMYPAGE")) {
                    popupEntity.Hide ();
                    SoundManager.Instance.StopBGM (true, Define.BGMFade);
                    SceneManager.Instance.fadeOutDirection.FadeIn ();
                    SceneManager.Instance.GoToSceneWait (0.5f, Define.SCENE_MYPAGE, "top");
                } else if (error.method.Equals ("GOSTORE")) {
                    popupEntity.Hide ();
                    Application.OpenURL (Define.URL_STORE_ANDROID);
                } else if (error.method.Equals ("GOONLINEEDIT")) {
                    popupEntity.Hide ();
                    SceneManager.Instance.GoToScene (Define.SCENE_ONLINE, "edit");
                }
                // Runs for every method value, so an override of EndPopup sees every dismissal of
                // an error as a cancel.
                EndPopup (true);
                if (endListener != null) endListener ();
            };
            popupEntity.Show ();
            break;
        }
    }

    /// <summary>
    /// Only instantiates the error prefab under target; the caller fills in the text and adds the
    /// listeners.
    /// </summary>
    public CommonPopupEntity CreateErrorPopUp (GameObject target) {
        var popupEntityObj = CreateGameObject (errorPopUpEntity, target);
        return popupEntityObj.GetComponent<CommonPopupEntity> ();
    }

    /// <summary>
    /// Type 1 selects the single-button prefab; any other value, not only 2, selects the two-button
    /// prefab.
    /// </summary>
    public CommonPopupEntity CreatePopUp (int type, GameObject target) {
        GameObject popupEntityObj = null;
        if (type == 1) {
            popupEntityObj = CreateGameObject (singlePopUpEntity, target);
        } else {
            popupEntityObj = CreateGameObject (popUpEntity, target);
        }
        return popupEntityObj.GetComponent<CommonPopupEntity> ();
    }

    /// <summary>
    /// Uses the same prefab choice as the overload above. The sprite names replace the buttons'
    /// LabelSprite images, and MakePixelPerfect resizes each image to its sprite. noSpriteName is
    /// applied only to the two-button prefab.
    /// </summary>
    public CommonPopupEntity CreatePopUp (int type, GameObject target, string title, string detail, string yesSpriteName = null, string noSpriteName = null) {
        GameObject popupEntityObj = null;
        CommonPopupEntity popupEntity = null;
        if (type == 1) {
            popupEntityObj = CreateGameObject (singlePopUpEntity, target);
            popupEntity = popupEntityObj.GetComponent<CommonPopupEntity> ();
            if (yesSpriteName != null) {
                FindChildTransform (popupEntity.yesButton.gameObject,"LabelSprite").GetComponent<UISprite>().spriteName = yesSpriteName;
                FindChildTransform (popupEntity.yesButton.gameObject,"LabelSprite").GetComponent<UISprite>().MakePixelPerfect();
            }
        } else {
            popupEntityObj = CreateGameObject (popUpEntity, target);
            popupEntity = popupEntityObj.GetComponent<CommonPopupEntity> ();
            if (yesSpriteName != null) {
                FindChildTransform (popupEntity.yesButton.gameObject,"LabelSprite").GetComponent<UISprite>().spriteName = yesSpriteName;
                FindChildTransform (popupEntity.yesButton.gameObject,"LabelSprite").GetComponent<UISprite>().MakePixelPerfect();
            }
            if (noSpriteName != null) {
                FindChildTransform (popupEntity.noButton.gameObject,"LabelSprite").GetComponent<UISprite>().spriteName = noSpriteName;
                FindChildTransform (popupEntity.noButton.gameObject,"LabelSprite").GetComponent<UISprite>().MakePixelPerfect();
            }
        }
        popupEntity.SetTitleLabel (title);
        popupEntity.SetDetailLabel (detail);
        return popupEntity;
    }

    /// <summary>
    /// フッターの表示・非表示
    /// </summary>
    public void SetFooterActive (bool isActive) {
        // The change waits one frame in FooterActiveCor. footer_root must exist, because Awake
        // leaves it null when the scene has no Footer Root.
        StartCoroutine (FooterActiveCor (isActive));
    }

    IEnumerator FooterActiveCor (bool isActive) {
        yield return null;
        footer_root.SetActive (isActive);
    }

    /// <summary>
    /// Returns 0 if uiRoot is null; otherwise the manualWidth set in Awake, e.g. 1024 on narrow
    /// screens.
    /// </summary>
    public int GetUIRootWidth() {
        if (uiRoot != null)
        {
            return uiRoot.manualWidth;
        }
        return 0;
    }

    /// <summary>
    /// Returns 0 if uiRoot is null; otherwise the manualHeight, which Awake reads but never
    /// changes.
    /// </summary>
    public int GetUIRootHeight()
    {
        if (uiRoot != null)
        {
            return uiRoot.manualHeight;
        }
        return 0;
    }

    #endregion

    #region AP・BP回復処理

    /// <summary>
    /// AP不足ポップアップ
    /// </summary>
    public void ShowNoAPPopUp (bool isButton = true) {
        // Built with the plain overload, so the button labels stay as they are in the prefab.
        var popupEntity = CreatePopUp (2, gameObject);
        popupEntity.SetTitleLabel (Define.POPUP_MES_QUEST_NO_AP_TITLE);
        string _detail = string.Empty;
        // Both wordings replace #num# with the user's current diamond count, e.g. 30 diamonds
        // turns #num# into 30.
        if (isButton) {
            _detail = Define.POPUP_MES_QUEST_AP_BUTTON_DETAIL.Replace ("#num#", DataManager.Instance.GetTUser ().GetHaveDiaNum ().ToString ());
        } else {
            _detail = Define.POPUP_MES_QUEST_NO_AP_DETAIL.Replace ("#num#", DataManager.Instance.GetTUser ().GetHaveDiaNum ().ToString ());
        }
        popupEntity.SetDetailLabel (_detail);
        popupEntity.yesButton.onClickListener += (GameObject obj) => {
            SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);
            // Confirming stamps the API time and starts the heal coroutine, then reports
            // EndPopup(false) right away, before the request completes.
            TimeUtil.UpdateApiTimeStamp ();
            StartCoroutine (APHealRequest ());
            popupEntity.Hide ();

            EndPopup (false);
        };
        popupEntity.noButton.onClickListener += (GameObject obj) => {
            SoundManager.Instance.PlaySE (SoundDefine.SE_CANCEL);
            popupEntity.Hide ();

            // Cancel only hides the dialog and reports EndPopup(true); no request is made.
            EndPopup (true);
        };
        popupEntity.Show ();
    }

    /// <summary>
    /// BP不足ポップアップ
    /// </summary>
    public void ShowNoBPPopUp (bool isButton = true) {
        // Same flow as ShowNoAPPopUp, with the BP texts and BPHealRequest.
        var popupEntity = CreatePopUp (2, gameObject);
        popupEntity.SetTitleLabel (Define.POPUP_MES_QUEST_NO_BP_TITLE);
        string _detail = string.Empty;
        if (isButton) {
            _detail = Define.POPUP_MES_QUEST_BP_BUTTON_DETAIL.Replace ("#num#", DataManager.Instance.GetTUser ().GetHaveDiaNum ().ToString ());
        } else {
            _detail = Define.POPUP_MES_QUEST_NO_BP_DETAIL.Replace ("#num#", DataManager.Instance.GetTUser ().GetHaveDiaNum ().ToString ());
        }

        popupEntity.SetDetailLabel (_detail);
        popupEntity.yesButton.onClickListener += (GameObject obj) => {
            SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);
            TimeUtil.UpdateApiTimeStamp ();
            StartCoroutine (BPHealRequest ());
            popupEntity.Hide ();

            EndPopup (false);
        };
        popupEntity.noButton.onClickListener += (GameObject obj) => {
            SoundManager.Instance.PlaySE (SoundDefine.SE_CANCEL);
            popupEntity.Hide ();

            EndPopup (true);
        };
        popupEntity.Show ();
    }

    /// <summary>
    /// ダイヤ不足ポップアップ
    /// </summary>
    public void ShowNoDiaPopUp () {
        var popupEntity = CreatePopUp (2, gameObject);
        popupEntity.SetTitleLabel (Define.POPUP_MES_QUEST_NO_DIA_TITLE);
        popupEntity.SetDetailLabel (Define.POPUP_MES_QUEST_NO_DIA_DETAIL);
        popupEntity.yesButton.onClickListener += (GameObject obj) => {
            SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);
            // Hands off to the NoDiaToShop hook, which does nothing unless a subclass overrides
            // it.
            NoDiaToShop ();
            popupEntity.Hide ();

            EndPopup (false);
        };
        popupEntity.noButton.onClickListener += (GameObject obj) => {
            SoundManager.Instance.PlaySE (SoundDefine.SE_CANCEL);
            popupEntity.Hide ();

            EndPopup (true);
        };
        popupEntity.Show ();
    }

    /// <summary>
    /// タイトルへ強制遷移ポップアップ
    /// </summary>
    public void ShowGotoTopPopUp () {
        // The title is empty. The single button goes to the title scene and reports
        // EndPopup(false).
        var popupEntity = CreatePopUp (1, gameObject, "", Define.POPUP_MESS_GO_TO_TITLE);
        popupEntity.yesButton.onClickListener += (GameObject obj) => {
            SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);
            SceneManager.Instance.GoToScene (Define.SCENE_TITLE, "top");
            popupEntity.Hide ();
            EndPopup (false);
        };
        popupEntity.Show ();
    }

    /// <summary>
    /// API叩いてAPHealると後続処理の同時実行を抑える必要があるので、sleep入れて余裕持たせる
    /// </summary>
    /// <returns>The request.</returns>
    IEnumerator APHealRequest () {
        yield return new WaitForSeconds (0.18f);
        // A new GameObject hosts the API component, and the status callback destroys it at the
        // end, whichever branch runs.
        GameObject apiObj = new GameObject ();
        ShopRecoveryAPApi api = apiObj.AddComponent<ShopRecoveryAPApi> ();
        api.endRequestListener += (string status) => {
            // OK only means the request completed. errorCode 0 is success, and any other code goes
            // to ShowErrorPopUp.
            if (status == "OK") {
                if (api.dto.errorCode == 0) {
                    // The analytics event is skipped when no manager was found in Awake. This
                    // checks the field, not GetZENNEMEX.
                    if (m_ZENNEMEXMgr != null) m_ZENNEMEXMgr.GetGAna.SendAnalysisAppEvent ("CHARA", "AP", string.Empty);
                    // Shows the recovery notice, then calls the EndAPHeal hook so a subclass can
                    // refresh its state.
                    ShowSingleClosePopUp (Define.POPUP_MES_QUEST_NO_AP_TITLE, Define.POPUP_MES_AP_RECOVER);
                    EndAPHeal ();
                } else {
                    ShowErrorPopUp (gameObject, api.dto.errorCode);
                }
            } else if (status == "TIMEOUT" || status == "FAILED") {
                string timeoutMessage = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;
                var entity = CreatePopUp (1, gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, timeoutMessage, "str_retry");
                entity.yesButton.onClickListener += (GameObject obj) => {
                    SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);
                    entity.Hide ();
                    StartCoroutine (APHealRequest ());
                };
                entity.Show ();
            } else {
                ShowErrorPopUp (gameObject, 900001);
            }

            // apiObj.gameObject is apiObj itself, so this destroys the host object together with
            // the api component.
            Destroy (apiObj.gameObject);
        };
        api.Request ();
    }

    /// <summary>
    /// Uses the diamond-shortage texts with shop and cancel labels; yes goes straight to the shop
    /// top and reports EndPopup(false).
    /// </summary>
    public void ShowNoApHealDialog () {
        var popupEntity = CreatePopUp (2, gameObject, Define.POPUP_MES_QUEST_NO_DIA_TITLE, Define.POPUP_MES_QUEST_NO_DIA_DETAIL, "str_shop", "str_cancel");
        popupEntity.yesButton.onClickListener += (GameObject obj) => {
            SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);
            SceneManager.Instance.GoToScene (Define.SCENE_SHOP, "top");
            popupEntity.Hide ();
            EndPopup (false);
        };
        popupEntity.noButton.onClickListener += (GameObject obj) => {
            SoundManager.Instance.PlaySE (SoundDefine.SE_CANCEL);
            popupEntity.Hide ();
            EndPopup (true);
        };
        popupEntity.Show ();
    }

    /// <summary>
    /// Same as ShowNoApHealDialog; only the error code that leads here is different.
    /// </summary>
    public void ShowNoAddCharaDialog () {
        var popupEntity = CreatePopUp (2, gameObject, Define.POPUP_MES_QUEST_NO_DIA_TITLE, Define.POPUP_MES_QUEST_NO_DIA_DETAIL, "str_shop", "str_cancel");
        popupEntity.yesButton.onClickListener += (GameObject obj) => {
            SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);
            SceneManager.Instance.GoToScene (Define.SCENE_SHOP, "top");
            popupEntity.Hide ();
            EndPopup (false);
        };
        popupEntity.noButton.onClickListener += (GameObject obj) => {
            SoundManager.Instance.PlaySE (SoundDefine.SE_CANCEL);
            popupEntity.Hide ();
            EndPopup (true);
        };
        popupEntity.Show ();
    }

    /// <summary>
    /// Same as ShowNoApHealDialog, reached through error code 113007.
    /// </summary>
    public void ShowNoBpHealDialog () {
        var popupEntity = CreatePopUp (2, gameObject, Define.POPUP_MES_QUEST_NO_DIA_TITLE, Define.POPUP_MES_QUEST_NO_DIA_DETAIL, "str_shop", "str_cancel");
        popupEntity.yesButton.onClickListener += (GameObject obj) => {
            SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);
            SceneManager.Instance.GoToScene (Define.SCENE_SHOP, "top");
            popupEntity.Hide ();
            EndPopup (false);
        };
        popupEntity.noButton.onClickListener += (GameObject obj) => {
            SoundManager.Instance.PlaySE (SoundDefine.SE_CANCEL);
            popupEntity.Hide ();
            EndPopup (true);
        };
        popupEntity.Show ();
    }

    /// <summary>
    /// API叩いてBPHealすると後続処理の同時実行を抑える必要があるので、sleep入れて余裕持たせる
    /// </summary>
    /// <returns>The request.</returns>
    IEnumerator BPHealRequest () {
        // Same flow as APHealRequest, with the BP API, the BP texts, a "BP" analytics label and
        // the EndBPHeal hook.
        yield return new WaitForSeconds (0.18f);
        GameObject apiObj = new GameObject ();
        ShopRecoveryBPApi api = apiObj.AddComponent<ShopRecoveryBPApi> ();
        api.endRequestListener += (string status) => {
            if (status == "OK") {
                if (api.dto.errorCode == 0) {
                    if (m_ZENNEMEXMgr != null) m_ZENNEMEXMgr.GetGAna.SendAnalysisAppEvent ("CHARA", "BP", string.Empty);
                    ShowSingleClosePopUp (Define.POPUP_MES_QUEST_NO_BP_TITLE, Define.POPUP_MES_BP_RECOVER);
                    EndBPHeal ();
                } else {
                    ShowErrorPopUp (gameObject, api.dto.errorCode);
                }
            } else if (status == "TIMEOUT" || status == "FAILED") {
                string timeoutMessage = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;
                var entity = CreatePopUp (1, gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, timeoutMessage, "str_retry");
                entity.yesButton.onClickListener += (GameObject obj) => {
                    SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);
                    entity.Hide ();
                    StartCoroutine (BPHealRequest ());
                };
                entity.Show ();
            } else {
                ShowErrorPopUp (gameObject, 900001);
            }

            Destroy (apiObj.gameObject);
        };
        api.Request ();
    }
    #endregion

    /// <summary>
    /// Plays the reward sound as soon as the popup is created. OK destroys the popup object instead
    /// of calling Hide, and no EndPopup hook runs.
    /// </summary>
    public GetRewardPopUpEntity CreateRewardPopup () {
        GameObject popup =
            CreateGameObject ("Prefabs/Entity/Popup/Result/GetRewardPopup", gameObject);
        var entity = popup.GetComponent<GetRewardPopUpEntity> ();
        SoundManager.Instance.PlaySE (SoundDefine.SE_UNIT_GET);
        entity.okButton.onClickListener += (GameObject obj) => {
            SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);
            Destroy (popup);
        };
        return entity;
    }

    /// <summary>
    /// 指定秒数後に関数を実行
    /// </summary>
    /// <param name="wait">Wait.</param>
    public void ExecFunctionWait (float wait, Action action) {
        // Each call runs its own action after its wait. callFunc holds the latest action passed.
        callFunc = action;
        StartCoroutine (ExecFunctionCor (wait, action));
    }

    /// <summary>
    /// Unity stops this coroutine if the object is destroyed or its GameObject is deactivated
    /// before the wait ends, and in that case the action never runs.
    /// </summary>
    IEnumerator ExecFunctionCor (float wait, Action action) {
        yield return new WaitForSeconds (wait);
        action ();
    }

    /// <summary>
    /// マイページBGM再生
    /// </summary>
    protected void PlayMypageBGM () {
        SoundManager.Instance.PlayHalfWayBGM (SoundDefine.BGM_MYPAGE_LOOP, 55.1f);
    }

    /// <summary>
    /// マップBGM再生
    /// </summary>
    protected void PlayMapBGM () {
        SoundManager.Instance.PlayBGM (SoundDefine.BGM_MAP);
    }

    /// <summary>
    /// オンライントップBGM再生
    /// </summary>
    protected void PlayOnlineTopBGM () {
        BGMUtil.PlayBGMForContent (SoundDefine.BGM_ONLINE_TOP);
    }

    /// <summary>
    /// onPause is false when the app resumes; only then, and only if SceneManager asks for it, is
    /// the user record fetched again.
    /// </summary>
    protected void OnApplicationPause(bool onPause) {
        if (onPause) {       //ゲームに戻ってきた時だけ動かす.
        } else {
            if (SceneManager.Instance.IsReloadTUser ()) {
                ReloadTUser ();
            }
        }
    }

    private void ReloadTUser () {
        // A new GameObject hosts the request and is kept through scene loads until the status
        // callback destroys it.
        ProfileMyUserApi api = new GameObject ().AddComponent<ProfileMyUserApi> ();
        DontDestroyOnLoad (api.gameObject);     //一時的にDontDestroyするので、インスタンス自体は削除する。
        // OK with errorCode 0 replaces the cached user in DataManager. Timeout or failure offers
        // retry, which calls ReloadTUser again with a new object, or cancel, which shows the
        // go-to-title popup.
        api.endRequestListener += (string status) => {
            if (status == "OK") {
                // サーバ正常終了
                if (api.dto.errorCode == 0) {
                    // API正常処理終了
                    DataManager.Instance.SetTUser (api.dto.tUser);
                } else {
                    // API異常処理終了時
                    ShowErrorPopUp (gameObject, api.dto.errorCode);
                }
            } else if (status == "TIMEOUT" || status == "FAILED") {
                var entity = CreatePopUp (2, gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, Define.POPUP_MESS_REQUEST_TIME_OUT_DETAIL, "str_retry", "str_cancel");
                entity.yesButton.onClickListener += (GameObject obj) => {
                    SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);
                    entity.Hide ();
                    ReloadTUser ();
                };
                entity.noButton.onClickListener += (GameObject obj) => {
                    SoundManager.Instance.PlaySE (SoundDefine.SE_CANCEL);
                    ShowGotoTopPopUp ();
                    entity.Hide ();
                };
                entity.Show ();
            } else {
                ShowErrorPopUp (gameObject, 900001);
            }
            Destroy (api.gameObject);
        };
        // A false return from Request only logs a message.
        if (!api.Request ()) Debug.Log ("通信エラー");
    }

    /// <summary>
    /// Reports an Escape press only when no popup, loading, scene load, fade, quest result or menu
    /// is active. Each check returns false early, so a press during any of them is dropped.
    /// </summary>
    public bool CheckInputEscape () {
        if(DataManager.Instance.isPopup) return false;
        if(DataManager.Instance.isLoading) return false;
        if(SceneManager.Instance.isSceneLoad) return false;
        if(SceneManager.Instance.fadeOutDirection.IsFade()) return false;
        if(DataManager.Instance.questResult != null) return false;
        if(DataManager.Instance.isMenu) return false;
        return Input.GetKeyDown(KeyCode.Escape);
    }

    /// <summary>
    /// Called by the AP heal flow after a successful recovery; empty unless a subclass overrides
    /// it.
    /// </summary>
    public virtual void EndAPHeal () {

    }

    /// <summary>
    /// Called by the BP heal flow after a successful recovery; empty unless a subclass overrides
    /// it.
    /// </summary>
    public virtual void EndBPHeal () {

    }

    /// <summary>
    /// Called when the user confirms the diamond-shortage dialog; empty unless a subclass overrides
    /// it.
    /// </summary>
    public virtual void NoDiaToShop () {

    }

    /// <summary>
    /// Called when a dialog closes: true for a cancel or an error dismissal, false when the user
    /// confirmed.
    /// </summary>
    public virtual void EndPopup (bool isCancel) {

    }
}
