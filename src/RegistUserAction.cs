/*
 * Runs a scene where the player types a user name and registers it with the server. Start spawns a
 * character spine, opens the curtain and hooks the submit button. A valid submit shows a yes/no
 * confirmation, and yes starts a coroutine that builds an API object, sends the name and handles
 * the OK, error-code, timeout/failed and other statuses. On success EndSubmit hides the character,
 * closes the curtain and plays tutorial steps 16 and 17 before loading the tutorial scene. isLoad
 * becomes true only after a successful response, so later submit taps are ignored.
 */
using UnityEngine;
using System.Collections;

public class RegistUserAction : RootAction
{
    // RegistUserModelクラス
    ///<summary>
    /// RegistUserModelクラス
    ///</summary>
    RegistUserModel userRegistModel;

    // リワードポップアップ
    ///<summary>
    /// リワードポップアップ
    ///</summary>
    public GameObject rewardPopUpPrefab;

    // 送信ボタン
    ///<summary>
    /// 送信ボタン
    ///</summary>
    public UIButton submitButton;

    // スパインの生成先
    ///<summary>
    /// スパインの生成先
    ///</summary>
    public GameObject spineField;

    // プレハブ CharaSpineEntity
    ///<summary>
    /// プレハブ CharaSpineEntity
    ///</summary>
    public GameObject charaSpineEntityPrefab;

    // キャラ位置
    ///<summary>
    /// キャラ位置
    ///</summary>
    private GameObject chara;

    // リリィスパインのプレハブ
    ///<summary>
    /// リリィスパインのプレハブ
    ///</summary>
    public TutorialLilyEntity tutorialLilyEntity;

    // ユーザ名
    ///<summary>
    /// ユーザ名
    ///</summary>
    string user_name = string.Empty;

    // ロードフラグ
    ///<summary>
    /// ロードフラグ
    ///</summary>
    bool isLoad = false;
    

    // Use this for initialization
    ///<summary>
    ///  Use this for initialization
    ///</summary>
    void Start()
    {
		this.Invoke("PlayMypageBGM", 0.1f);
        
        // The model must sit on this same GameObject; if it is missing, GetComponent returns null
        // and the next line throws.
        userRegistModel = GetComponent<RegistUserModel>();
        userRegistModel.nameUIInput.SetTmpStr();

        // The sender argument is ignored; every click goes to OnClickSubmitButton.
        submitButton.onClickListener += (obj) =>
        {
            OnClickSubmitButton();
        };

        chara = CreateGameObject(charaSpineEntityPrefab, spineField);
        // Layer 0 is Unity's Default layer.
        chara.layer = 0;

        CharaSpineEntity charaSpineEntity = chara.GetComponent<CharaSpineEntity>();
        // D4 pads to four digits, so the path is "chara_0019".
        string spine_path = "chara_" + (19).ToString("D4");
        charaSpineEntity.CreateSpineGameObject(spine_path, 0.45f, "1_normal", Define.MOTIONS[0]);

        tutorialLilyEntity.Init();

        // 暗転オープン
        {
            NHSingletonMonoBehaviour<SceneManager>.Instance.OpenCurtin();
            // Assignment replaces any earlier completion handler, so once the opening animation
            // ends only this one runs; EndSubmit later overwrites it the same way.
            NHSingletonMonoBehaviour<SceneManager>.Instance.curtinAE.anim.OnAnimationComplete = () =>
            {
                // BGM
                this.Invoke("PlayMypageBGM", 0.1f);
                NHSingletonMonoBehaviour<SceneManager>.Instance.HydeCurtin();
            };
        }
        ComicUtil.SetComicStatus( 1, 1 );
    }

    // Update is called once per frame
    ///<summary>
    ///  Update is called once per frame
    ///</summary>
    void Update()
    {
        // Back-key handling is skipped while a popup, loading, scene load, quest result or menu is
        // active.
        if (NHSingletonMonoBehaviour<DataManager>.Instance.isPopup) return;
        if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading) return;
        if (NHSingletonMonoBehaviour<SceneManager>.Instance.isSceneLoad) return;
        if (NHSingletonMonoBehaviour<DataManager>.Instance.questResult != null) return;
        if (NHSingletonMonoBehaviour<DataManager>.Instance.isMenu) return;

        // Escape also receives the Android back key in Unity. It clicks the tap button only when
        // the chara and SP buttons are both disabled and the tap button is active and reports an
        // event.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // テキスト送りボタンが5秒 出現後に有効
            if (tutorialLilyEntity.charaButton.isEnabled) return;
            // テキスト送りボタンがSP 出現後に有効
            if (tutorialLilyEntity.spButton.isEnabled) return;
            // タップボタンが有効なら 実行
            if (tutorialLilyEntity.tapButton.gameObject.GetActive() && tutorialLilyEntity.tapButton.IsButtonEvent())
            {
                tutorialLilyEntity.tapButton.Click();
            }
        }
    }

    ///<summary>
    /// 送信ボタンタップ
    ///</summary>
    void OnClickSubmitButton()
    {
        // After a successful registration, further taps do nothing.
        if (isLoad) return;
        SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);

        // When the length check fails, this method returns without showing a popup.
        if (!userRegistModel.CheckInputLength())
        {
            return;
        }

        // The name is stored in the field, and the yes handler passes that stored value to the
        // request.
        user_name = userRegistModel.nameUIInput.value;

        // 確認ポップアップ
        CommonPopupEntity popupEntity = CreatePopUp(2, base.gameObject);
        popupEntity.SetTitleLabel(string.Empty);
        string message = Define.POPUP_MES_NAME_CONFIRM;
        // Every "#NAME#" in the message template is replaced with the entered name.
        message = message.Replace("#NAME#", user_name);
        popupEntity.SetDetailLabel(message);

        // Yes starts the request and closes the confirmation. isLoad stays false until the server
        // answers OK.
        popupEntity.yesButton.onClickListener += (obj2) =>
        {
            SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
            // リクエスト開始
            StartCoroutine(RequestRegistUser(user_name));

            popupEntity.Hide();
            EndPopup(false);
        };
        popupEntity.noButton.onClickListener += (obj3) =>
        {
            // No leaves isLoad false, so the player can edit the name and submit again.
            isLoad = false;
            SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
            popupEntity.Hide();
            EndPopup(false);
        };
        popupEntity.Show();

    }

    ///<summary>
    /// リクエスト
    ///</summary>
    ///<param name="user_name"> ユーザー名.</param>
    IEnumerator RequestRegistUser(string user_name)
    {
        // ＳＥ演出待ち
        yield return new WaitForSeconds(0.18f);

        // リクエスト
        TitleRegistUserApi apiObj = CreateGameObject("Prefabs/Api/TitleRegistUserApi", base.gameObject).GetComponent<TitleRegistUserApi>();
        // The status string decides the branch, and the API object is destroyed after any branch.
        apiObj.endRequestListener += (status) =>
        {
            if (status == "OK")
            {
                // An errorCode of 0 means success; any other code goes to the shared error popup.
                if(apiObj.dto.errorCode == 0)
                {
                    isLoad = true;
                    this.EndSubmit(apiObj.dto.name);
                }
                else
                {
                    ShowErrorPopUp(base.gameObject, apiObj.dto.errorCode);
                }
            }
            else if (status == "TIMEOUT" || status == "FAILED")
            {
                string message = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;

                // The retry popup's yes button starts a fresh coroutine with the same name, which
                // creates a new API object.
                CommonPopupEntity entity = CreatePopUp(1, base.gameObject,
                    Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, message, "str_retry", string.Empty);
                entity.yesButton.onClickListener += (obj) =>
                {
                    SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
                    entity.Hide();
                    StartCoroutine(RequestRegistUser(user_name));
                };
                entity.Show();
            }
            else
            {
                // Any status other than OK, TIMEOUT or FAILED shows the error popup with a fixed
                // code.
                ShowErrorPopUp(base.gameObject, 900001);
            }
            Destroy(apiObj.gameObject);
        };
        // The listener is attached before the request is sent, so the response cannot arrive
        // unhandled.
        apiObj.Request(user_name);
    }


    /// <summary>
    /// ユーザ名送信が成功したときの演出
    /// </summary>
    /// <param name="name">Name.</param>
    void EndSubmit(string name)
    {
        // アナリティクス
        GetZENNEMEX.GetGAna.SendAnalysisAppView("GAME_START");

        // キャラを非表示
        chara.SetActive(false);
        {
            // シーン遷移
             NHSingletonMonoBehaviour<SceneManager>.Instance.CloseCurtin();
             // After the closing animation ends, Lily's step 16 is shown and step changes are
             // routed through nextListener.
             NHSingletonMonoBehaviour<SceneManager>.Instance.curtinAE.anim.OnAnimationComplete = () =>
             {
                 // リリィ登場
                 tutorialLilyEntity.nextListener += (tutorial_no) =>
                 {
                     // Advancing from step 16 shows step 17. Any other step number, such as 17
                     // itself, loads the tutorial scene with "charaadd".
                     if (tutorial_no == 16)
                     {
                         tutorialLilyEntity.Show(17);
                     }
                     else
                     {
                         NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_TUTORIAL, "charaadd", string.Empty, false);
                     }
                 };
                 // The name comes from the server response, not from the input field.
                 tutorialLilyEntity.user_name = name;
                 tutorialLilyEntity.Show(16);
             };


        }
    }
}
