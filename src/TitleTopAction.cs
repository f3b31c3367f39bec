/*
 * Drives the title screen: it wires the menu buttons, fades the scene in, quits on Escape and
 * routes the game-start button. Game start branches on stored prefs keys. With no terminal id it
 * goes to the policy scene. With a terminal id and the tutorial key it runs Login, and otherwise
 * RequestGetMaster. Login and RequestGetMaster both go to the download scene when DataManager
 * reports pending download contents, and otherwise to my page or the tutorial. Shared state:
 * isLoad blocks repeated starts while a request runs, wait_frame delays input after Start, and
 * static ispolicy carries a flag across scene loads. Update allows Escape to quit only when no
 * global flag is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TitleTopAction : RootAction {

	TitleTopModel titleModel;
	GameObject popupEntity;

    //ゲームスタートボタン
    public UIButton gameStartButton;
	//実績ボタン
	public UIButton achievementButton;
	//ランキングボタン
	public UIButton rankingButton;
	//ポリシーボタン
	public UIButton policyButton;
	//機種変更ボタン
	public UIButton changeMachineButton;
	//オプションボタン
	public UIButton optionButton;
	/// <summary>
	/// Instantiated under this object by OnClickOptionButton.
	/// </summary>
	public GameObject optionPrefab;
	/// <summary>
	/// True while the option popup exists, and it blocks Escape in Update. The popup's OK handler
	/// clears it.
	/// </summary>
	private bool m_IsOption;
	/// <summary>
	/// Created by OnClickChangeMachineButton, which also sets DataManager.isTopWnd.
	/// </summary>
	public GameObject takeoverPrefab;
	//GooglePlusボタン
	public UIButton googlePlusButton;
	//MoreAppsボタン
	public UIButton MoreAppsButton;
	/// <summary>
	/// Static, so it survives scene reloads. It is set when leaving for the policy scene and read
	/// once in Start, then cleared at the end of Start.
	/// </summary>
	public static bool ispolicy = false;
	/// <summary>
	/// Set by OnClickGameStartButton and cleared only by the popup handlers and error branches of
	/// the request callbacks.
	/// </summary>
	private bool isLoad;
	/// <summary>
	/// Counts seconds, not frames: Update subtracts Time.deltaTime, so 1.0 blocks the buttons for
	/// about one second, roughly 60 frames at 60 fps.
	/// </summary>
	private float wait_frame = 1.0f;

	// Use this for initialization
	void Start () {
		m_IsOption = false;
		if( !ispolicy )
		{
			// This check runs before the reset below, so it sees ispolicy as it was left by the
			// previous scene.
			GetZENNEMEX.GetGAna.SendAnalysisAppView("TITLE");
		}
		titleModel = GetComponent<TitleTopModel>();
	
		//ゲームスタートボタンを押したとき
		gameStartButton.onClickListener += (obj) =>
		{
			OnClickGameStartButton();
		};

		//実績ボタンを押したとき
		achievementButton.onClickListener += (obj) =>
		{
			OnClickAchievementButton();
		};

		//ランキングボタンを押したとき
		rankingButton.onClickListener += (obj) =>
		{
			OnClickRankingButton();
		};

		//ポリシーボタンを押したとき
		policyButton.onClickListener += (obj) =>
		{
			OnClickPolicyButton(obj);
		};
		
		//オプションボタンを押したとき
		optionButton.onClickListener += (obj) =>
		{
			OnClickOptionButton(obj);
		};
		
		//機種変更ボタンを押したとき
		changeMachineButton.onClickListener += (obj) =>
		{
			OnClickChangeMachineButton(obj);
		};

		MoreAppsButton.onClickListener += (obj) =>
		{
			OnClickMoreAppsButton(obj);
		};
		
		googlePlusButton.onClickListener += (obj) => {
			// Unlike the other menu buttons, this one ignores wait_frame and checks only isLoad
			// and the fade.
			if( isLoad ) { return; }
			if( NHSingletonMonoBehaviour<SceneManager>.Instance.fadeOutDirection.IsFade() ) { return; }
			SoundManager.Instance.PlaySE( SoundDefine.SE_ENTER );
			
			Application.OpenURL( "http://www.google.com/intl/ja/+/learnmore/" );
		};

		//違うシーンからTOPシーンへ遷移したら初期化
		if( NHSingletonMonoBehaviour<SceneManager>.Instance.mScene.PrevScene.scene != Define.SCENE_LOGO )
		{
			// After this, ispolicy can still be true only when the previous scene was the logo
			// scene.
			ispolicy = false;
		}

		//ポリシーから移動した時以外はフェードインする
		if( !ispolicy )
		{
			wait_frame = 1.0f;
			SoundManager.Instance.PlayBGM( SoundDefine.BGM_TITLE );
			// Coming from the logo scene uses the 1.0 s FadeOut_W, and any other previous scene
			// uses the plain 0.5 s FadeOut.
			if( NHSingletonMonoBehaviour<SceneManager>.Instance.mScene.PrevScene.scene == Define.SCENE_LOGO )
			{
				NHSingletonMonoBehaviour<SceneManager>.Instance.fadeOutDirection.gameObject.SetActive(true);
				NHSingletonMonoBehaviour<SceneManager>.Instance.fadeOutDirection.FadeOut_W(1.0f);
			}
			else
			{
				NHSingletonMonoBehaviour<SceneManager>.Instance.fadeOutDirection.FadeOut(0.5f);
			}
		}
		
		// Always cleared so the flag affects only this one Start.
		ispolicy = false;

		if (NHSingletonMonoBehaviour<SceneManager>.Instance.IsCurtin ())
		{
			NHSingletonMonoBehaviour<SceneManager>.Instance.OpenCurtin();
			// The curtain is hidden once its opening animation completes.
			NHSingletonMonoBehaviour<SceneManager>.Instance.curtinAE.anim.OnAnimationComplete = () => {
				NHSingletonMonoBehaviour<SceneManager>.Instance.HydeCurtin();
			};
		}

		//googlePlusのサインイン
		if(!NHSingletonMonoBehaviour<DataManager>.Instance.isSignInChk)
		{
			NHSingletonMonoBehaviour<SocialUtil>.Instance.SignIn();
			// isSignInChk limits this automatic sign-in to once per DataManager lifetime. Later
			// attempts happen only through the achievement and ranking buttons.
			NHSingletonMonoBehaviour<DataManager>.Instance.isSignInChk = true;
		}
	}
	void OnDestroy()
	{
		GetZENNEMEX.GetCBS.DisTitleTop();
	}
	// Update is called once per frame
	void Update ()
	{
		// While the countdown runs, Update returns before any other check, including the more-apps
		// timeout below.
		if (wait_frame > 0)
		{
			wait_frame -= Time.deltaTime;
			return;
		}

		// MoreAppFlg is set when the more-apps view opens. If the value GetCBS_Time returns
		// reaches zero or below before EndMoreApp clears the flag, loading is hidden and a timeout
		// popup appears.
		if( MoreAppFlg && ( GetZENNEMEX.GetCBS_Time() <= 0f ))
		{
			NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
			NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;

			MoreAppFlg = false;
			
			CommonPopupEntity entity = CreatePopUp(1, this.gameObject);
			entity.SetTitleLabel(Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE);
			entity.SetDetailLabel(Define.API_ERROR_DETAIL_900000);
			entity.yesButton.onClickListener += (obj) => {
				entity.Hide();
			};
			entity.Show();

			
		}
		// Escape reaches Quit only when none of these guards holds. isTopWnd stays set while the
		// device-change screen is open.
		if(isLoad)
		{
			return;
		}
		
		if(m_IsOption)
		{
			return;
		}
		
		if( NHSingletonMonoBehaviour<SceneManager>.Instance.fadeOutDirection.IsFade() )
		{
			return;
		}
		
		if ( NHSingletonMonoBehaviour<DataManager>.Instance.isPopup )
		{
			return;
		}
		
		if ( NHSingletonMonoBehaviour<DataManager>.Instance.isLoading )
		{
			return;
		}
		
		if ( NHSingletonMonoBehaviour<SceneManager>.Instance.isSceneLoad )
		{
			return;
		}
		if ( NHSingletonMonoBehaviour<DataManager>.Instance.questResult != null )
		{
			return;
		}
		if ( NHSingletonMonoBehaviour<DataManager>.Instance.isTopWnd )
		{
			return;
		}
		
		if ( Input.GetKeyDown(KeyCode.Escape) )
		{
			StartCoroutine(Quit());
		}
	}
	/// <summary>
	/// The 0.6 s wait matches the fade length, so the app quits once the screen has faded.
	/// </summary>
	IEnumerator Quit()
	{
		SoundManager.Instance.StopBGM(true, Define.BGMFade);
		NHSingletonMonoBehaviour<SceneManager>.Instance.fadeOutDirection.FadeIn(0.6f, false);
		yield return new WaitForSeconds(0.6f);
		Application.Quit();
	}
	/// <summary>
	/// Called after a successful login: pending downloads go to the title scene's download view,
	/// and otherwise BGM and screen fade out and my page loads 0.5 s later.
	/// </summary>
	IEnumerator LoginWait()
	{
		yield return new WaitForSeconds(0.2f);
		ispolicy = false;
		List<MDownloadContents> DLList = NHSingletonMonoBehaviour<DataManager>.Instance.GetUpdateMDownloadContentsList();
		if (DLList.Count > 0)
		{
			NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene (Define.SCENE_TITLE, "download", string.Empty, false);
		}
		else
		{
			SoundManager.Instance.StopBGM(true, Define.BGMFade);
			NHSingletonMonoBehaviour<SceneManager>.Instance.fadeOutDirection.FadeIn(0.3f, true);
			NHSingletonMonoBehaviour<SceneManager>.Instance.GoToSceneWait(0.5f, Define.SCENE_MYPAGE, "top", string.Empty);
		}
	}
	/// <summary>
	/// Waits 0.18 s, then sends the login request. Error 900004 gets its own popup, and other error
	/// codes and timeouts clear isLoad so the start button works again.
	/// </summary>
	IEnumerator Login()
	{
		yield return new WaitForSeconds(0.18f);
		ispolicy = false;
		GameObject gameObject = CreateGameObject("Prefabs/Api/TitleLoginApi", this.gameObject);
		TitleLoginApi apiObj = gameObject.GetComponent<TitleLoginApi>();
		apiObj.endRequestListener  += (status) => 
		{
			if(status == "OK")
			{
				if(apiObj.dto.errorCode == 0)
				{
					NHSingletonMonoBehaviour<DataManager>.Instance.login_result = apiObj.dto.loginResult;
					StartCoroutine (LoginWait());
				}
				else if(apiObj.dto.errorCode == 900004)
				{
					CommonPopupEntity entity = CreatePopUp(2, this.gameObject, Define.DIALOG_ERROR_TITLE, Define.POPUP_MESS_NO_USER_DATA, "str_ok", "str_cancel");
					entity.yesButton.onClickListener += (obj) => {
						// isLoad must be false before OpenGameStart, because
						// OnClickGameStartButton returns immediately while it is set.
						isLoad = false;
						SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
						entity.Hide();
						// After InitUserData, the restarted game start follows whichever prefs
						// branch now applies.
						NHSingletonMonoBehaviour<DataManager>.Instance.InitUserData();
						StartCoroutine (OpenGameStart ());
					};
					entity.noButton.onClickListener += (obj) => {
						isLoad = false;
						SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
						// Title BGM is restarted because OnClickGameStartButton had stopped it.
						SoundManager.Instance.PlayBGM(SoundDefine.BGM_TITLE);
						entity.Hide();
					};
					entity.Show();
				}
				else
				{
					
					//エラー
					ShowErrorPopUp(this.gameObject, apiObj.dto.errorCode);
					isLoad = false;
				}
			}
			else if(status == "TIMEOUT" || status == "FAILED")
			{
				//タイムアウト
				CommonPopupEntity entity = CreatePopUp(2, this.gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, Define.POPUP_MESS_REQUEST_TIME_OUT_DETAIL, 
				                                       "str_retry", "str_cancel");
				entity.yesButton.onClickListener += (obj) => {
					//リトライ
					isLoad = false;
					entity.Hide();
					SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
					// The retry calls Login directly and skips the guards in
					// OnClickGameStartButton.
					StartCoroutine(Login());
				};
				entity.noButton.onClickListener += (obj) => {
					SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
					isLoad = false;
					entity.Hide();
				};
				entity.Show();
			}
			else
			{
				ShowErrorPopUp(this.gameObject, 900001);
			}
			
			//apiクラスを削除
			Destroy(apiObj.gameObject);
		};
		
		apiObj.Request ();
	}
	/// <summary>
	/// The 0.18 s delay lets the popup hide before the game-start flow runs again.
	/// </summary>
	IEnumerator OpenGameStart()
	{
		yield return new WaitForSeconds(0.18f);
		OnClickGameStartButton();
	}
	void OnClickGameStartButton()
	{
		if( isLoad ) { return; }
		if( NHSingletonMonoBehaviour<SceneManager>.Instance.fadeOutDirection.IsFade() ) { return; }
		if( wait_frame > 0 ) { return; }
		// Set before any request starts so a second tap is ignored until a callback clears it.
		isLoad = true;
		ispolicy = false;
		SoundManager.Instance.StopBGM(true, 5.0f);
		SoundManager.Instance.PlaySE(SoundDefine.SE_GAME_START);
        //親デバイスか否かで処理を分ける
        if(PlayerPrefsUtil.CheckKey(Define.PREFS_KEY_TERMINAL_ID))
        {
			// TitleTakeoverAction saves this key after a successful takeover, so transferred
			// accounts skip the master fetch and log in directly.
			if(PlayerPrefsUtil.CheckKey(Define.PREFS_KEY_TUTORIAL_FINISH))
			{
				StartCoroutine (Login ());
			}
			else
			{
				RequestGetMaster();
			}
        }
        else
        {
            //親デバイスではない
            NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_TITLE,  "policy" ,"0", false);
			// The game-start path passes "0" to the policy view, while the policy button passes
			// "1".
			ispolicy = true;
        }
	}
	void OnClickAchievementButton()
	{
		// These two social buttons check only wait_frame, not isLoad or the fade. They try to sign
		// in when needed and then show the view regardless.
		if(wait_frame > 0)
		{
			return;
		}
		// サインインチェック
		if(!NHSingletonMonoBehaviour<SocialUtil>.Instance.IsSignIn())
		{
			NHSingletonMonoBehaviour<SocialUtil>.Instance.SignIn();
		}
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		GetZENNEMEX.GetGAna.SendAnalysisAppView("ACHIEVEMENT");
		NHSingletonMonoBehaviour<SocialUtil>.Instance.ShowAchievements();
	}
	void OnClickRankingButton()
	{
		if(wait_frame > 0)
		{
			return;
		}
		// サインインチェック
		if(!NHSingletonMonoBehaviour<SocialUtil>.Instance.IsSignIn())
		{
			NHSingletonMonoBehaviour<SocialUtil>.Instance.SignIn();
		}
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		GetZENNEMEX.GetGAna.SendAnalysisAppView("RANKING");
		NHSingletonMonoBehaviour<SocialUtil>.Instance.ShowLeaderBoard();
		
	}
	void OnClickPolicyButton(GameObject obj)
	{
		if(wait_frame > 0)
		{
			return;
		}
		if( isLoad ) { return; }
		if( NHSingletonMonoBehaviour<SceneManager>.Instance.fadeOutDirection.IsFade() ) { return; }
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		// ispolicy is set right after the scene request so the next Start sees it.
		NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_TITLE, "policy",  "1", false);
		ispolicy = true;
	}	
	void OnClickInquiryButton(GameObject obj)
	{
		if(wait_frame > 0)
		{
			return;
		}
		if( isLoad ) { return; }
		if( NHSingletonMonoBehaviour<SceneManager>.Instance.fadeOutDirection.IsFade() ) { return; }
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
	}
	void OnClickChangeMachineButton(GameObject obj)
	{
		if(wait_frame > 0)
		{
			return;
		}
		if( isLoad ) { return; }
		if( NHSingletonMonoBehaviour<SceneManager>.Instance.fadeOutDirection.IsFade() ) { return; }

		GetZENNEMEX.GetGAna.SendAnalysisAppView("MODEL_CHANGE");

		// Blocks Escape in Update until the device-change screen clears it on OK or cancel.
		NHSingletonMonoBehaviour<DataManager>.Instance.isTopWnd = true;
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		GameObject gameObject = CreateGameObject(takeoverPrefab, this.gameObject);
	}
	void OnClickMoreAppsButton(GameObject obj)
	{
		if(wait_frame > 0)
		{
			return;
		}
		if( isLoad ) { return; }
		if( NHSingletonMonoBehaviour<SceneManager>.Instance.fadeOutDirection.IsFade() ) { return; }
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);

		// Loading is shown only when ShowMoreApps returns true. Setting isLoading also makes
		// Update skip Escape.
		if (GetZENNEMEX.ShowMoreApps (this))
		{
			//成功した場合はフラグを立てて
			MoreAppFlg = true;
			//ローディング
			NHSingletonMonoBehaviour<SceneManager>.Instance.ShowLoading();
			NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;
		}
	}
	/// <summary>
	/// Clearing the flag stops Update from showing the more-apps timeout popup.
	/// </summary>
	public void EndMoreApp()
	{
		MoreAppFlg = false;
	}
	void OnClickOptionButton(GameObject obj)
	{
		if(wait_frame > 0)
		{
			return;
		}
		if( isLoad ) { return; }
		if( NHSingletonMonoBehaviour<SceneManager>.Instance.fadeOutDirection.IsFade() ) { return; }
		// Set before the popup is created, and cleared in its OK handler after the popup is
		// destroyed.
		m_IsOption = true;
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		GameObject gameObject = CreateGameObject(optionPrefab, this.gameObject);
		OptionPopUpEntity entity = gameObject.GetComponent<OptionPopUpEntity>();
		entity.Init ();
		
		GetZENNEMEX.GetGAna.SendAnalysisAppView("OPTION");
		
		entity.okButton.onClickListener += (obj2) =>
		{
			SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
			Destroy(gameObject);
			m_IsOption = false;
		};
	}
	/// <summary>
	/// Fetches master data for a terminal without the tutorial key. The api object is a new,
	/// unparented GameObject with the component added. On success it goes to the download view when
	/// contents are pending, otherwise to the tutorial's "charaadd" view.
	/// </summary>
	void RequestGetMaster()
	{
		ispolicy = false;
		GameObject gameObject = new GameObject();
		GetMasterApi apiObj  = gameObject.AddComponent<GetMasterApi>();
		apiObj.endRequestListener  += (status) => 
		{
			if(status == "OK")
			{
				if(apiObj.dto.errorCode == 0)
				{
					//マスターダウンロードがあったなら
					List<MDownloadContents> DLList = NHSingletonMonoBehaviour<DataManager>.Instance.GetUpdateMDownloadContentsList();
					if (DLList.Count > 0)
					{
						//ダウンロードシーンへ移行
						NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_TITLE, "download", string.Empty, false);
					}
					else
					{
						NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_TUTORIAL, "charaadd", string.Empty, false);
					}
				}
				else
				{
					//エラー
					ShowErrorPopUp(this.gameObject, apiObj.dto.errorCode);

					isLoad = false;
				}
			}
			else if(status == "TIMEOUT" || status == "FAILED")
			{
				//タイムアウト
				CommonPopupEntity entity = CreatePopUp(2, this.gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, Define.POPUP_MESS_REQUEST_TIME_OUT_DETAIL, 
				                                       "str_retry", "str_cancel");
				entity.yesButton.onClickListener += (obj) => {
					SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
					isLoad = false;
					entity.Hide();
					// The retry recreates the api object, and the destroy below removes only the
					// finished one.
					RequestGetMaster();
				};
				entity.noButton.onClickListener += (obj) => {
					SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
					isLoad = false;
					entity.Hide();
				};
				entity.Show();
			}
			else
			{
				ShowErrorPopUp(this.gameObject, 900001);
			}
			
			//apiクラスを削除
			Destroy(apiObj.gameObject);
		};
		
		apiObj.Request ();
	}
}
