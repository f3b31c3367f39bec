/*
 * Sets up the my-page top screen when it starts: it wires the buttons, loads the leader
 * character's sprite and fills the status display from cached user data. It then either plays the
 * login bonus direction or requests my-page info at once. A successful info request chains into
 * the title request. Each request creates an API object, shows a retry popup on "TIMEOUT" or
 * "FAILED", shows error 900001 on any other status, and then destroys the object. While
 * login_result is 1, the navigation button handlers return at once; closing the bonus resets it to
 * 0.
 */
using UnityEngine;
using System.Collections.Generic;
using GetZENNEMEX;

public class MypageTopAction : RootAction
{
	private MypageTopModel mModel;

	public MypageBannerEntity mypageBannerEntity;
	public UIButton presentButton;
	public UIButton shopButton;
	public UIButton shopDiaButton;
	public UIButton onlineButton;
	public UIButton profileButton;
	public UIButton messageLogButton;
	public UILabel messageLogLabel;

	public UI2DSprite chara2DSprite;

	public UIButton leaderButton;

	public GameObject profilePopup;
	public GameObject presentPopup;
	public GameObject infoPopup;
	public GameObject userLogPopup;
	public GameObject loginBonusPopup;

	public MypageStatusEntity mypageStatusEntity;
	public MypageInfoEntity mypageInfoEntity;

	// Use this for initialization
	void Start ()
	{
		GetGAna.SendAnalysisAppView("MYPAGE");
		mModel = GetComponent<MypageTopModel>();

		mypageBannerEntity.Init(DataManager.Instance.GetMBannerList());
		// The click argument is ignored; shopButton and shopDiaButton both lead to the same
		// handler.
		presentButton.onClickListener += _ => OnClickPresentButton();
		shopButton.onClickListener += _ => OnClickShopButton();
		shopDiaButton.onClickListener += _ => OnClickShopButton();
		onlineButton.onClickListener += _ => OnClickOnlineButton();
		profileButton.onClickListener += _ => OnClickProfileButton();
		messageLogButton.onClickListener += _ => OnClickMessageLogButton();
		leaderButton.onClickListener += _ => OnClickLeaderSprite();

		int charaId = (int)DataManager.Instance.GetLeaderTChara().m_chara_id;
		// "D4" zero-pads the id to four digits, so chara id 12 gives "chara_0012".
		string charaResName = "chara_" + charaId.ToString("D4");
		chara2DSprite.sprite2D = ResourcesLoader.Load2DSprite(charaResName, "detail",chara2DSprite.width, chara2DSprite.height);

		SceneManager.Instance.SetFooterActive(true);

		mypageStatusEntity.SetUserData(DataManager.Instance.GetTUser());

		mypageInfoEntity.infoButton.onClickListener += _ => OnClickInfoButton();

		// The AP and BP add buttons are not blocked by the login bonus check.
		mypageStatusEntity.apEntity.addButton.onClickListener +=  (obj) => {
			SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
	        ShowNoAPPopUp();
        };
		mypageStatusEntity.bpEntity.addButton.onClickListener +=  (obj) => {
			SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
	        ShowNoBPPopUp();
        };

		if (DataManager.Instance.login_result == 1) //ログインボーナスを付与
	    {
		    List<MRewardPresent> rewardList = DataManager.Instance.GetMRewardPresentList("login");
		    List<MRewardPresent> sentakuRewardList = new List<MRewardPresent>();
		    // count - 1 is the zero-based index of the current login's reward. The loop fills
		    // seven slots: the reward before the current one, the current one and the five after
		    // it. For count 3, indices 1 through 7 are used. This requires rewardList to hold at
		    // least count + 5 entries.
		    int nowLoginCount = DataManager.Instance.GetTReward("login").count - 1;
		    for (int i = nowLoginCount - 1; i < nowLoginCount + 6; i++)
		    {
		        // The index is negative only when count is 1; the slot for the previous day then
		        // holds null.
		        if (i < 0)
		        {
		            sentakuRewardList.Add(null);
		        }
		        else
		        {
		            sentakuRewardList.Add(rewardList[i]);
		        }
		        
		    }
		    GameObject loginbonus = CreateGameObject("Prefabs/Entity/Direction/LoginBonusDirection", gameObject);
		    AddPositionZ(loginbonus, -10);

		    LoginBonusDirection loginbonusDirection = loginbonus.GetComponent<LoginBonusDirection>();
		    // Closing the bonus starts the info request that was held back and clears
		    // login_result, which unlocks the other buttons.
		    loginbonusDirection.backButton.onClickListener += delegate(GameObject obj)
		    {
		        RequestGetMypageInfoApi();

		        SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
		        UnityEngine.Object.Destroy(loginbonus);
		        DataManager.Instance.login_result = 0;
		    };
		    loginbonusDirection.Init(sentakuRewardList);    
	    }
	    else
	    {
	        RequestGetMypageInfoApi();
	    }
		//メインメニューのBGM設定
		Invoke("PlayMypageBGM", 0.1f);

	    SceneManager.Instance.fadeOutDirection.FadeOut(0.5f);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnClickMypageLeftBannerButton()
	{
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
	}
	
	void OnClickMypageRightBannerButton()
	{
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
	}

	void OnClickPresentButton()
	{
		//ログインボーナスの演出中は操作不能
		if (DataManager.Instance.login_result == 1)
		{
			return;
		}

		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		GameObject popup = CreateGameObject(presentPopup, gameObject);
		AddPositionZ(popup,-10);
		
		MypagePresentAction mypagePresentAction = popup.GetComponent<MypagePresentAction>();
		// The popup's onDestroyListener clears isTopWnd and redraws the status, because claiming
		// presents changes the cached user data.
		DataManager.Instance.isTopWnd = true;
		mypagePresentAction.Init();
		//プレゼントボックスの処理
		mypagePresentAction.onDestroyListener += delegate()
		{
			DataManager.Instance.isTopWnd = false;
			mypageStatusEntity.SetUserData(DataManager.Instance.GetTUser());
		};
	}

	void OnClickShopButton()
	{
		//ログインボーナスの演出中は操作不能
		if (DataManager.Instance.login_result == 1)
		{
			return;
		}

		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		SceneManager.Instance.isSceneLoad = true;
		SceneManager.Instance.GoToScene(Define.SCENE_SHOP,"top");
	}

	void OnClickOnlineButton()
	{
		//ログインボーナスの演出中は操作不能
		if (DataManager.Instance.login_result == 1)
		{
			return;
		}

		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		SoundManager.Instance.StopBGM(true, Define.BGMFade);
		SceneManager.Instance.isSceneLoad = true;
		SceneManager.Instance.fadeOutDirection.FadeIn (0.3f, true);
		SceneManager.Instance.GoToSceneWait (0.5f,Define.SCENE_ONLINE,"top");
	}

	void OnClickProfileButton()
	{
		//ログインボーナスの演出中は操作不能
		if (DataManager.Instance.login_result == 1)
		{
			return;
		}

		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		// The profile popup reads profile_user_id, so it is set to the player's own id before the
		// popup is created.
		DataManager.Instance.profile_user_id = mModel.tUser.id;
		GameObject popup = CreateGameObject(profilePopup, gameObject);
		AddPositionZ(popup,-10);
		DataManager.Instance.isTopWnd = true;
		
		MenuProfileAction menuProfileAction = popup.GetComponent<MenuProfileAction>();
		menuProfileAction.Init();

		// The status is redrawn after the profile API finishes, because that call may update the
		// cached user.
		menuProfileAction.onFinishApiListener += delegate()
		{
			mypageStatusEntity.SetUserData(DataManager.Instance.GetTUser());
		};
	}

	void OnClickInfoButton()
	{
		//ログインボーナスの演出中は操作不能
		if (DataManager.Instance.login_result == 1)
		{
			return;
		}

		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);

		GameObject popup = CreateGameObject(infoPopup, gameObject);
		AddPositionZ(popup, -10);
		DataManager.Instance.isTopWnd = true;
		
		MypageInfoAction mypageInfoAction = popup.GetComponent<MypageInfoAction>();
		mypageInfoAction.Init();
	}

	void OnClickMessageLogButton()
	{
		//ログインボーナスの演出中は操作不能
		if (DataManager.Instance.login_result == 1)
		{
			return;
		}

		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);

		RequestGetUserLogApi();
	}

	void OnClickLeaderSprite()
	{
		//ログインボーナスの演出中は操作不能
		if (DataManager.Instance.login_result == 1)
		{
			return;
		}

		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		SceneManager.Instance.isSceneLoad = true;
		SceneManager.Instance.GoToScene(Define.SCENE_UNIT,"detail1",DataManager.Instance.GetLeaderTChara().id.ToString());
	}

	void RequestGetUserLogApi()
	{
		MypageGetUserLogApi apiObj = CreateGameObject("Prefabs/Api/MypageGetUserLogApi", gameObject).GetComponent<MypageGetUserLogApi>();
		
		apiObj.endRequestListener += delegate(string status)
		{
			if(status == "OK")
			{
				if(apiObj.dto.errorCode == 0)
				{
					// The popup opens only when there are log entries. With an empty log, the
					// label is cleared and the log button is disabled instead.
					if (apiObj.dto.tUsrLogList.Count > 0)
					{
						GameObject popup = CreateGameObject(userLogPopup, gameObject);
						AddPositionZ(popup, -10);
						DataManager.Instance.isTopWnd = true;
						
						UserLogPopupEntity userLogPopupEntity = popup.GetComponent<UserLogPopupEntity>();
						userLogPopupEntity.Init(apiObj.dto.tUsrLogList);
						GetGAna.SendAnalysisAppView("LOG");

						userLogPopupEntity.backButton.onClickListener += delegate(GameObject obj)
						{
							// isTopWnd is cleared only here, when the log popup is closed.
							DataManager.Instance.isTopWnd = false;
							SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
							UnityEngine.Object.Destroy(popup);
						};
					}
					else
					{
						messageLogLabel.text = string.Empty;
						messageLogButton.enabled = false;
					}
				}
				else
				{
					ShowErrorPopUp(gameObject,apiObj.dto.errorCode);				
				}
			}
			else if(status == "TIMEOUT" || status == "FAILED")
			{   
		        string message = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;
		        CommonPopupEntity entity = CreatePopUp(1,gameObject,Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE,message,"str_retry",string.Empty);
		        entity.yesButton.onClickListener += delegate(GameObject obj)
				{
					SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
					entity.Hide();
					RequestGetUserLogApi();
		        };
		        entity.Show();
			}
			else
			{
                ShowErrorPopUp(gameObject,900001);			
			}
				
			Destroy(apiObj.gameObject);
		};
		
		apiObj.Request();
	}
	
	void RequestGetMypageInfoApi()
	{
		MypageGetMypageInfoApi apiObj = CreateGameObject("Prefabs/Api/MypageGetMypageInfoApi", gameObject).GetComponent<MypageGetMypageInfoApi>();
		
		apiObj.endRequestListener += delegate(string status)
		{
			if(status == "OK")
			{
				if(apiObj.dto.errorCode == 0)
				{
					if (apiObj.dto.tUsrLogList.Count > 0)
					{
						// The first entry of the returned log is shown as the preview text on the
						// top screen.
						messageLogLabel.text = apiObj.dto.tUsrLogList [0].detail;
						messageLogButton.enabled = true;
					}
					else
					{
						messageLogLabel.text = string.Empty;
						messageLogButton.enabled = false;
					}
					mypageStatusEntity.SetPresentLabel();
					// Title data is requested only after my-page info succeeds, so the two
					// requests always run in this order.
					RequestGetTitleNumberApi();
				}
				else
				{
					ShowErrorPopUp(gameObject,apiObj.dto.errorCode);
				}
			}
			else if(status == "TIMEOUT" || status == "FAILED")
			{   
		        string message = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;
		        CommonPopupEntity entity = CreatePopUp(1,gameObject,Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE,message,"str_retry",string.Empty);
		        entity.yesButton.onClickListener += delegate(GameObject obj)
				{
					SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
					entity.Hide();
					RequestGetMypageInfoApi();
		        };
		        entity.Show();
			}
			else
			{
		        ShowErrorPopUp(gameObject,900001);
			}
				
			Destroy(apiObj.gameObject);
		};
		
		apiObj.Request();
	}

	/// <summary>
	/// 称号取得2種類目Api
	/// </summary>
	void RequestGetTitleNumberApi()
	{
		// This API object is added to a new empty object rather than built from a prefab. Its "OK"
		// branch has no errorCode check.
		MypageGetTitleNumberApi apiObj = CreateNewGameObject(gameObject).AddComponent<MypageGetTitleNumberApi>();

		apiObj.endRequestListener += delegate(string status)
		{
			if(status == "OK")
			{
				mypageInfoEntity.SetInfoData(true, apiObj.dto.title);
			}
			else if(status == "TIMEOUT" || status == "FAILED")
			{   
		        string message = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;
		        CommonPopupEntity entity = CreatePopUp(1,gameObject,Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE,message,"str_retry",string.Empty);
		        entity.yesButton.onClickListener += delegate(GameObject obj)
				{
					SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
					entity.Hide();

					RequestGetTitleNumberApi();
		        };
		        entity.Show();
			}
			else
			{
		        ShowErrorPopUp(gameObject,900001);
			}
				
			Destroy(apiObj.gameObject);
		};
		

		apiObj.Request();
	}

	/// <summary>
	/// APConェック
	/// </summary>
	public override void EndAPHeal ()
	{
		// Called when AP recovery finishes; redraws the status from the cached user so the
		// displayed AP is current.
		mypageStatusEntity.SetUserData(DataManager.Instance.GetTUser());
	}
	
	/// <summary>
	/// BPConェック
	/// </summary>
	public override void EndBPHeal ()
	{
		// Does the same redraw when BP recovery finishes.
		mypageStatusEntity.SetUserData(DataManager.Instance.GetTUser());
	}
}
