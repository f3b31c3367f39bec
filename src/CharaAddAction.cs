/*
 * Runs the character-pick step of the tutorial. The player taps a character button and confirms in
 * a yes/no popup, and the choice is sent to the server through a CharaAddApi object. On success a
 * reward popup appears. Closing it shows tutorial message 18, and when that message ends EndMess
 * logs in and moves to the my-page scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharaAddAction : RootAction {
	// Prefab
	public GameObject rewardPopUpPrefab;

	/// <summary>
	/// Expected in on-screen order: OnClickCharaButton maps indexes 0 to 3 to fixed character ids,
	/// and any other index sends id 0.
	/// </summary>
	public List<UIButton> addCharaButtons = new List<UIButton>();
	public UIButton commicButton;
	public TutorialLilyEntity tutorialLilyEntity;
	
	/// <summary>
	/// Set on a character tap and cleared only by the confirm popup's No button; while it is true,
	/// character and manga taps are ignored.
	/// </summary>
	bool isLoad = false;


	void Start(){
		Invoke ("PlayMypageBGM", 0.1f);

		//tutorialLilyEntity初期化
		tutorialLilyEntity.Init();
		// Every tutorial message that finishes reports its number here, and EndMess treats 17
		// differently from the others.
		tutorialLilyEntity.nextListener += (tutorial_no) =>{
			EndMess( tutorial_no );
		};
		
		
		//トップからの遷移の時のみメッセージを表示する
		if (NHSingletonMonoBehaviour<SceneManager>.Instance.mScene.PrevScene.scene == Define.SCENE_TITLE &&
			NHSingletonMonoBehaviour<SceneManager>.Instance.mScene.PrevScene.parts == "top" ) {
			
			// Arriving from the title's top part shows message 17 and wires the buttons at once,
			// with no curtain.
			tutorialLilyEntity.Show(17);
			
			//ボタンイベント設定
			SetButtonEvent();
		} else {
			
			//カーテンを開いてボタンイベント設定（キャラ選択ボタンを触れなくするため）
			NHSingletonMonoBehaviour<SceneManager>.Instance.OpenCurtin();
			// Buttons get their handlers only after the curtain's opening animation finishes, so
			// taps during the animation do nothing; the curtain is hidden afterwards.
			NHSingletonMonoBehaviour<SceneManager>.Instance.curtinAE.anim.OnAnimationComplete = () => {
				//ボタンイベント設定
				SetButtonEvent();
				NHSingletonMonoBehaviour<SceneManager>.Instance.HydeCurtin();
			};
		}


		//マンガボタンのイベント設定
		commicButton.onClickListener += (obj2) =>
		{
			OnClickMangaButton(obj2);
		};
	}
	

	// イベント設定
	private void SetButtonEvent()
	{
		// キャラ追加
		for ( int i = 0; i < addCharaButtons.Count; i++ )
		{
			// The isLoad check sits inside each handler, so a tap while a choice is pending is
			// dropped.
			addCharaButtons[i].onClickListener += (obj) =>
			{
				if (isLoad){ return; }
				
				// キャラ追加ボタン
				OnClickCharaButton(obj.GetComponent<UIButton>());
			};
		}

    }

	// アップデート
	void Update()
	{

		// ポップアップ表示中は何もしない
		if (NHSingletonMonoBehaviour<DataManager>.Instance.isPopup){ return; }

		// ローディング中はなにもしない
		if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading){ return; }

		// シーン遷移ロード中は何もしない
		if (NHSingletonMonoBehaviour<SceneManager>.Instance.isSceneLoad){ return; }

        // プラベクエスト結果表示中は何もしない
        if (NHSingletonMonoBehaviour<DataManager>.Instance.questResult != null){ return; }

		// メニュー画面は何もしない
		if (NHSingletonMonoBehaviour<DataManager>.Instance.isMenu){ return; }
		
		//戻るキー検知
		if (Input.GetKeyDown (KeyCode.Escape)) {
			//キャラボタン上有効中は何もしない
			if( tutorialLilyEntity.charaButton.isEnabled ){ return; }
			// While either tutorial button is enabled the back key is ignored; otherwise, when the
			// tap-to-advance button is shown and accepts events, the back key acts as a tap on it.
			if( tutorialLilyEntity.spButton.isEnabled ){ return; }
			
			//tapButtonクリックされていない時に戻るキー検知したらクリック
			if( GameObjectExtensions.GetActive(tutorialLilyEntity.tapButton.gameObject) && tutorialLilyEntity.tapButton.IsButtonEvent()){
				tutorialLilyEntity.tapButton.Click();
			}
		}
	}
	



	// チュートリアル終了時の処理
	private void EndMess( int tutorial_no )
	{
		// Message 17 is the one shown on arrival from the title, so it only hides the guide. Any
		// other number, such as 18 after the reward popup, updates the API timestamp and logs in,
		// which leads to the my-page scene.
		if( tutorial_no == 17 ){
			//キャラ選択表示メッセージだけ
			tutorialLilyEntity.gameObject.SetActive(false);
		}else{
			// タイムスタンプ更新
			TimeUtil.UpdateApiTimeStamp();

			// ログインリクエスト
			Login();
		}
	}

	// キャラ追加リクエスト
	private IEnumerator RequestCharaAdd(int m_chara_id)
	{
		// Short wait before the request object is built; the confirm popup is hidden in the same
		// tap that starts this coroutine.
		yield return new WaitForSeconds(0.18f);
		CharaAddApi apiObj = CreateGameObject("Prefabs/Api/CharaAddApi", gameObject).GetComponent<CharaAddApi>();
		// OK with error code 0 shows the reward and a nonzero code shows that code. TIMEOUT or
		// FAILED offers a retry, and any other status shows error 900001.
		apiObj.endRequestListener += (status) =>
		{
			if ( status == "OK" ){
				if ( apiObj.dto.errorCode == 0 ){
					CreateRewardPopup(m_chara_id);
				}else{
					ShowErrorPopUp(gameObject, apiObj.dto.errorCode);
				}
			} else if (status == "TIMEOUT" || status == "FAILED") {
				string mess = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;
				// Type 1 popup with a retry button only, so the player can retry but not back out;
				// each retry starts a fresh coroutine with a new API object.
				var retryPopUp = CreatePopUp(1, gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, mess, "str_retry", string.Empty);
				retryPopUp.yesButton.onClickListener += (obj) =>{

					// 決定ＳＥ
					SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
					
					retryPopUp.Hide();
					StartCoroutine( RequestCharaAdd(m_chara_id) );
				};
				retryPopUp.Show();

			} else {
				ShowErrorPopUp(gameObject, 900001);
			}

			// Runs after every branch, so the API object is removed once its result has been
			// handled.
			Destroy(apiObj.gameObject);
		};
		apiObj.Request(m_chara_id);
	}

	// キャラボタンクリック
	private void OnClickCharaButton(UIButton button)
	{
		// Set before anything else, so a second tap on any character button, or on the manga
		// button, is ignored from here on.
		isLoad = true;

		int m_chara_id = 0;
		string name = string.Empty;
		int index = addCharaButtons.IndexOf(button);
		
		// Example: the third button (index 2) sends character id 13 and shows CHARA_ADD_NAME_3; an
		// index outside 0 to 3 keeps id 0 and an empty name.
		switch (index) {
			case 0:
				m_chara_id = 1;
				name = Define.CHARA_ADD_NAME_1;
				break;
			case 1:
				m_chara_id = 5;
				name = Define.CHARA_ADD_NAME_2;
				break;
			case 2:
				m_chara_id = 13;
				name = Define.CHARA_ADD_NAME_3;
				break;
			case 3:
				m_chara_id = 9;
				name = Define.CHARA_ADD_NAME_4;
				break;
		}
		
		// 決定SE
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);

		// 確認ダイアログを表示
		CommonPopupEntity popupEntity = CreatePopUp(2, gameObject);
		popupEntity.SetTitleLabel(string.Empty);
		string mes = Define.POPUP_MES_INIT_CHARA_CONFIRM;
		// The #CHARA# placeholder in the confirm text is replaced by the chosen character's name.
		mes = mes.Replace("#CHARA#", name);
		popupEntity.SetDetailLabel(mes);

		popupEntity.yesButton.onClickListener += (obj2) =>
		{
			// 決定SE
			SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
			
			// タイムスタンプ更新
        	TimeUtil.UpdateApiTimeStamp();

			// isLoad stays true here, so the buttons remain locked while the request runs.
			StartCoroutine( RequestCharaAdd (m_chara_id) );
			popupEntity.Hide();
		};
		popupEntity.noButton.onClickListener += (obj3) =>
		{
			// Cancelling is the only path that clears isLoad, letting the player choose again.
			isLoad = false;
			// キャンセルSE
			SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);

			popupEntity.Hide();

			//ボタンを押したら再度ボタンを押せるようにflagをリセットする
			EndPopup(false);
		};
		popupEntity.Show();
	}

	// 報酬ポップアップ生成
	private void CreateRewardPopup(int m_chara_id)
	{
		var popup = CreateGameObject(rewardPopUpPrefab, gameObject);
		var popupEntity = popup.GetComponent<GetRewardPopUpEntity>();
		// キャラ獲得ＳＥ
        SoundManager.Instance.PlaySE(SoundDefine.SE_UNIT_GET);
		// OKボタンコールバック設定
		popupEntity.okButton.onClickListener += (obj) =>
		{
			// 決定ＳＥ
			SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
			
			//獲得ポップアップ終了後、チュートリアル終了メッセージを表示する
			tutorialLilyEntity.Show(18);
			
			// Message 18 is shown after OK; when it ends, EndMess runs the login.
			Destroy(popup);
		};
		
		// Reward data for the popup: kind 1, the chosen character id as item_id, and add_status 1.
		GetReward rewardDto = new GetReward();
		rewardDto.kind = 1;
		rewardDto.item_id = m_chara_id;
		rewardDto.add_status = 1;
		
		//チュートリアル終了判定
		PlayerPrefsUtil.SaveBool(Define.PREFS_KEY_TUTORIAL_FINISH, true);
		
		// Init runs after the OK handler is attached; the tutorial-finished flag is already saved
		// at this point, before the player taps OK.
		popupEntity.Init(rewardDto);
	}

	// ログインリクエスト
	private void Login()
	{
		TitleLoginApi apiObj = CreateGameObject("Prefabs/Api/TitleLoginApi", gameObject).GetComponent<TitleLoginApi>();
		// OK with error code 0 stores the login result in DataManager before changing scene, and a
		// nonzero code shows that code. TIMEOUT or FAILED offers retry, which calls Login again
		// with a new API object, or cancel, which opens the go-to-top popup. Other statuses show
		// error 900001.
		apiObj.endRequestListener += (status) =>
		{
			if ( status == "OK" ){
				if ( apiObj.dto.errorCode == 0 ){
					// ログイン結果保存
					NHSingletonMonoBehaviour<DataManager>.Instance.login_result = apiObj.dto.loginResult;
					
					// マイページへ
					NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_MYPAGE, "top", string.Empty, false);
				}else{
					ShowErrorPopUp(gameObject, apiObj.dto.errorCode);
				}
			}else if (status == "TIMEOUT" || status == "FAILED") {
				// タイムアウト時の専用動作
				var retryPopUp = CreatePopUp(2, gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, Define.POPUP_MESS_REQUEST_TIME_OUT_DETAIL,
				                             "str_retry", "str_cancel");

               retryPopUp.yesButton.onClickListener += (obj) =>{
                    // 決定ＳＥ
                    SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);

                    retryPopUp.Hide();
                    Login();
                };
                
                retryPopUp.noButton.onClickListener += (obj) =>{
                    // キャンセルＳＥ
                    SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);

                    ShowGotoTopPopUp();
                    
                    retryPopUp.Hide();
                };
                
                retryPopUp.Show();

            } else {
				ShowErrorPopUp(gameObject, 900001);
			}
			
			// As in RequestCharaAdd, the API object is destroyed after any outcome.
			Destroy(apiObj.gameObject);
		};
		apiObj.Request();
	}

	//マンガボタンクリック
	private void OnClickMangaButton(GameObject obj)
	{
		// Blocked once a character has been tapped, so the comic cannot be opened in the middle of
		// a choice.
		if (isLoad){ return; }
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene (Define.SCENE_TUTORIAL, "comic", string.Empty, false);
	}
}
