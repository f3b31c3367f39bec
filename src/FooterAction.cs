/*
 * Drives the shared footer bar and its slide-up menu panel. Start wires each button's
 * onClickListener to a private handler, sets the unread-comic badges, styles the footer for the
 * current scene and hides the menu. Footer handlers pass through IsClickButton, then fade and load
 * another scene. Menu-item handlers hide the panel, then open a URL, load a menu page or spawn a
 * popup under this object. DataManager.isMenu and isTopWnd are shared state: Update reads them to
 * decide what Escape does, the menu and popup handlers set them, and LateUpdate clears isMenu once
 * the panel is hidden.
 */
using UnityEngine;
using NorveRio;

public class FooterAction : NHGameObject {

	public UIButton footerMypageButton;
	public UIButton footerMenuButton;
	public UIButton footerQuestButton;
	public UIButton footerUnitButton;
	public UIButton footerGachaButton;

	public GameObject menuPanel;
	public UIButton menuCloseButton;
	public UIButton officialSiteButton;
	public UIButton twitterButton;
	public UIButton comicButton;
	public UIButton passwordButton;
	public UIButton profileButton;
	public UIButton itemButton;
	public UIButton optionButton;
	public UIButton helpButton;

	public UISprite newIconSprite;
	public UISprite MenuNewIcon;

	public GameObject optionPrefab;
	public GameObject profilePrefab;
	public GameObject passwordPrefab;

	/// <summary>
	/// Looked up by name in Start and used by the item, comic, option, profile and password
	/// handlers.
	/// </summary>
	private cZENNEMEXMgr ZENNEMEXMgr;

	void Start () {
		// Throws in Start if no object named "ZENNEMEXMgr" exists in the scene; every analytics
		// view log below goes through this reference.
		ZENNEMEXMgr = GameObject.Find("ZENNEMEXMgr").GetComponent<cZENNEMEXMgr>();

		footerMypageButton.onClickListener += ( obj ) => {
			this.OnClickMypageButton();
		};

		footerMenuButton.onClickListener += ( obj ) => {
			this.OnClickMenuButton();
		};

		footerQuestButton.onClickListener += ( obj ) => {
			this.OnClickQuestButton();
		};

		footerUnitButton.onClickListener += ( obj ) => {
			this.OnClickUnitButton();
		};

		footerGachaButton.onClickListener += ( obj ) => {
			this.OnClickGachaButton();
		};

		menuCloseButton.onClickListener += ( obj ) => {
			this.OnClickMenuCloseButton();
		};
		
		menuCloseButton.LockBackgroundColor( new Color( 0f,0f,0f, 0.5f ) );

		officialSiteButton.onClickListener += ( obj ) => {
			this.OnClickOfficialSiteButton();
		};

		twitterButton.onClickListener += ( obj ) => {
			this.OnClickTwitterButton();
		};

		comicButton.onClickListener += ( obj ) => {
			this.OnClickComicButton();
		};

		passwordButton.onClickListener += ( obj ) => {
			this.OnClickPasswordButton();
		};

		profileButton.onClickListener += ( obj ) => {
			this.OnClickProfileButton();
		};

		itemButton.onClickListener += ( obj ) => {
			this.OnClickItemButton();
		};

		optionButton.onClickListener += ( obj ) => {
			this.OnClickOptionButton();
		};

		helpButton.onClickListener += ( obj ) => {
			this.OnClickHelpButton();
		};

		// Both badges show the same unread-comic state; OnClickMenuButton recomputes them each
		// time the menu opens, so a comic read in between shows up then.
		this.newIconSprite.gameObject.SetActive( ComicUtil.isUnreadComic() );
		this.MenuNewIcon.gameObject.SetActive( ComicUtil.isUnreadComic() );
		
		this.SetViews();
		// Cleared whenever the footer starts, so a value left set earlier does not keep Update's
		// Escape handling blocked.
		NHSingletonMonoBehaviour<DataManager>.Instance.isTopWnd = false;
		this.menuPanel.SetActive( false );
	}
	
	
	// Update is called once per frame
	void Update () {
		// Escape is ignored while any of these holds: a popup, loading, a scene load, a pending
		// quest result, a positive login_result, or a popup opened from the menu (isTopWnd).
		if( NHSingletonMonoBehaviour<DataManager>.Instance.isPopup )
			return;
		if( NHSingletonMonoBehaviour<DataManager>.Instance.isLoading )
			return;
		if( NHSingletonMonoBehaviour<SceneManager>.Instance.isSceneLoad )
			return;
		if( NHSingletonMonoBehaviour<DataManager>.Instance.questResult != null )
			return;
		if( NHSingletonMonoBehaviour<DataManager>.Instance.login_result > 0 )
			return;
		if( NHSingletonMonoBehaviour<DataManager>.Instance.isTopWnd )
			return;
		
		if( Input.GetKeyDown( KeyCode.Escape ) )
		{
			// With the menu open, Escape acts as the close button, and only when that button would
			// accept a click; the return keeps Escape from also reaching the mypage branch.
			if( NHSingletonMonoBehaviour<DataManager>.Instance.isMenu )
			{
				if( this.menuPanel.GetActive() ) {
					if( this.menuCloseButton.IsButtonEvent() ) this.menuCloseButton.Click();
				}

				return;
			}
			else
			{
				// Outside the menu, Escape only reacts on mypage, where it clicks the mypage
				// button, which on that scene leads to the title scene.
				if( NHSingletonMonoBehaviour<SceneManager>.Instance.mScene.NowScene.scene == Define.SCENE_MYPAGE ) {
					if( this.footerMypageButton.isEnabled && this.footerMypageButton.IsButtonEvent() ) this.footerMypageButton.Click();
				}
			}
		}
	}

	/// <summary>
	/// Several menu handlers hide menuPanel without touching isMenu, so this end-of-frame check
	/// resets the flag whenever the panel is no longer active; since it runs after Update, an
	/// Escape-triggered close clears isMenu in the same frame.
	/// </summary>
	void LateUpdate() {
		if( NHSingletonMonoBehaviour<DataManager>.Instance.isMenu )
		{
			if( !this.menuPanel.GetActive() )
			{
				NHSingletonMonoBehaviour<DataManager>.Instance.isMenu = false;
			}
		}
	}

	/// <summary>
	/// Called once from Start. On mypage the first button's sprite is switched to the localized
	/// "top" name, elsewhere to "mypage", and LockBackgroundSprite keeps that sprite. The button
	/// for the current quest, unit or gacha scene is raised 8 units in local y, for example from y
	/// = -40 to -32, marking the current tab; nothing in this object lowers it again.
	/// </summary>
	private void SetViews() {
		if( NHSingletonMonoBehaviour<SceneManager>.Instance.mScene.NowScene.scene == Define.SCENE_MYPAGE ) {
			this.footerMypageButton.gameObject.GetComponentInChildren<UISprite>().spriteName = Localization.Get( "top" );
			this.footerMypageButton.LockBackgroundSprite( Localization.Get( "top" ) );
		} else {
			this.footerMypageButton.gameObject.GetComponentInChildren<UISprite>().spriteName = Localization.Get( "mypage" );
			this.footerMypageButton.LockBackgroundSprite( Localization.Get( "mypage" ) );
		}

		if( NHSingletonMonoBehaviour<SceneManager>.Instance.mScene.NowScene.scene == Define.SCENE_QUEST ) {
			this.footerQuestButton.gameObject.transform.localPosition = new Vector3( this.footerQuestButton.gameObject.transform.localPosition.x, this.footerQuestButton.gameObject.transform.localPosition.y + 8f, this.footerQuestButton.gameObject.transform.localPosition.z );
		}
		else if( NHSingletonMonoBehaviour<SceneManager>.Instance.mScene.NowScene.scene == Define.SCENE_UNIT ) {
			this.footerUnitButton.gameObject.transform.localPosition = new Vector3( this.footerUnitButton.gameObject.transform.localPosition.x, this.footerUnitButton.gameObject.transform.localPosition.y + 8f, this.footerUnitButton.gameObject.transform.localPosition.z );
		}
		else if( NHSingletonMonoBehaviour<SceneManager>.Instance.mScene.NowScene.scene == Define.SCENE_GACHA ) {
			this.footerGachaButton.gameObject.transform.localPosition = new Vector3( this.footerGachaButton.gameObject.transform.localPosition.x, this.footerGachaButton.gameObject.transform.localPosition.y + 8f, this.footerGachaButton.gameObject.transform.localPosition.z );
		}
	}

	/// <summary>
	/// Gate for the footer buttons and the close button: false while a scene curtain is up, a quest
	/// result is pending, or primeManager.isPrime is set. The menu-item handlers do not call it.
	/// </summary>
	private bool IsClickButton() {
		bool canClick = true;
		if( NHSingletonMonoBehaviour<SceneManager>.Instance.IsCurtin() ) {
			canClick = false;
		}
		if( NHSingletonMonoBehaviour<DataManager>.Instance.questResult != null ) {
			canClick = false;
		}
		if( NHSingletonMonoBehaviour<DataManager>.Instance.primeManager.isPrime ) {
			canClick = false;
		}
		return canClick;
	}

	private void OnClickMypageButton() {
		if( !this.IsClickButton() ) return;

		SoundManager.Instance.PlaySE( SoundDefine.SE_ENTER_2 );

		// Pressing the button on mypage goes back to the title scene with BGM stopped; from any
		// other scene it returns to mypage. Both paths start a 0.3 fade and request the scene
		// change after a 0.5 wait.
		if( NHSingletonMonoBehaviour<SceneManager>.Instance.mScene.NowScene.scene == Define.SCENE_MYPAGE ) {
			SoundManager.Instance.StopBGM( true , Define.BGMFade );
			NHSingletonMonoBehaviour<SceneManager>.Instance.fadeOutDirection.FadeIn( 0.3f , true );
			NHSingletonMonoBehaviour<SceneManager>.Instance.GoToSceneWait( 0.5f , Define.SCENE_TITLE , "top" , "" );
		}
		else
		{
			// BGM is stopped only when leaving quest or online; from other scenes the current
			// track keeps playing into mypage.
			if( NHSingletonMonoBehaviour<SceneManager>.Instance.mScene.NowScene.scene == Define.SCENE_QUEST
			   || NHSingletonMonoBehaviour<SceneManager>.Instance.mScene.NowScene.scene == Define.SCENE_ONLINE ) {
				SoundManager.Instance.StopBGM( true , Define.BGMFade );
			}
			NHSingletonMonoBehaviour<SceneManager>.Instance.fadeOutDirection.FadeIn( 0.3f , true );
			NHSingletonMonoBehaviour<SceneManager>.Instance.GoToSceneWait( 0.5f , Define.SCENE_MYPAGE , "top" , "" );
		}
	}

	private void OnClickMenuButton() {
		if( !this.IsClickButton() ) return;

		SoundManager.Instance.PlaySE( SoundDefine.SE_ENTER_2 );

		// Showing the panel and setting isMenu together switch Update's Escape handling into
		// close-menu mode.
		this.menuPanel.SetActive( true );
		NHSingletonMonoBehaviour<DataManager>.Instance.isMenu = true;
		
		this.newIconSprite.gameObject.SetActive( ComicUtil.isUnreadComic() );
		this.MenuNewIcon.gameObject.SetActive( ComicUtil.isUnreadComic() );
	}

	private void OnClickQuestButton() {
		if( !this.IsClickButton() ) return;

		// Does nothing, not even the sound, when quest is already the current scene. Otherwise the
		// scene stack is cleared before the move, and BGM is stopped whatever the origin.
		if( NHSingletonMonoBehaviour<SceneManager>.Instance.mScene.NowScene.scene != Define.SCENE_QUEST ) {
			SoundManager.Instance.PlaySE( SoundDefine.SE_ENTER_2 );
			NHSingletonMonoBehaviour<SceneManager>.Instance.mScene.ClearSceneStack();
			SoundManager.Instance.StopBGM( true , Define.BGMFade );
			NHSingletonMonoBehaviour<SceneManager>.Instance.fadeOutDirection.FadeIn( 0.3f , true );
			NHSingletonMonoBehaviour<SceneManager>.Instance.GoToSceneWait( 0.5f , Define.SCENE_QUEST , "area" , "" );
		}
	}

	private void OnClickUnitButton() {
		if( !this.IsClickButton() ) return;

		if( NHSingletonMonoBehaviour<SceneManager>.Instance.mScene.NowScene.scene != Define.SCENE_UNIT ) {
			SoundManager.Instance.PlaySE( SoundDefine.SE_ENTER_2 );
			// Same stop rule as the mypage button: only quest and online fade the BGM out.
			if( NHSingletonMonoBehaviour<SceneManager>.Instance.mScene.NowScene.scene == Define.SCENE_QUEST
			   || NHSingletonMonoBehaviour<SceneManager>.Instance.mScene.NowScene.scene == Define.SCENE_ONLINE ) {
				SoundManager.Instance.StopBGM( true , Define.BGMFade );
			}
			NHSingletonMonoBehaviour<SceneManager>.Instance.mScene.ClearSceneStack();
			NHSingletonMonoBehaviour<SceneManager>.Instance.fadeOutDirection.FadeIn( 0.3f , true );
			NHSingletonMonoBehaviour<SceneManager>.Instance.GoToSceneWait( 0.5f , Define.SCENE_UNIT , "list" , "" );
		}
	}

	private void OnClickGachaButton() {
		if( !this.IsClickButton() ) return;

		// Mirrors OnClickUnitButton but opens the gacha "top" part.
		if( NHSingletonMonoBehaviour<SceneManager>.Instance.mScene.NowScene.scene != Define.SCENE_GACHA ) {
			SoundManager.Instance.PlaySE( SoundDefine.SE_ENTER_2 );
			if( NHSingletonMonoBehaviour<SceneManager>.Instance.mScene.NowScene.scene == Define.SCENE_QUEST
			   || NHSingletonMonoBehaviour<SceneManager>.Instance.mScene.NowScene.scene == Define.SCENE_ONLINE ) {
				SoundManager.Instance.StopBGM( true , Define.BGMFade );
			}
			NHSingletonMonoBehaviour<SceneManager>.Instance.mScene.ClearSceneStack();
			NHSingletonMonoBehaviour<SceneManager>.Instance.fadeOutDirection.FadeIn( 0.3f , true );
			NHSingletonMonoBehaviour<SceneManager>.Instance.GoToSceneWait( 0.5f , Define.SCENE_GACHA , "top" , "" );
		}
	}

	private void OnClickMenuCloseButton() {
		if( !this.IsClickButton() ) return;

		SoundManager.Instance.PlaySE( SoundDefine.SE_CANCEL );

		// isMenu is left set here; LateUpdate clears it at the end of the frame.
		this.menuPanel.SetActive( false );
	}

	/// <summary>
	/// Menu-item handlers skip IsClickButton and hide the panel before acting.
	/// </summary>
	private void OnClickOfficialSiteButton() {
		SoundManager.Instance.PlaySE( SoundDefine.SE_ENTER_2 );
		this.menuPanel.SetActive( false );
		Application.OpenURL( Define.URL_LANRITEC_WEB );
	}

	private void OnClickTwitterButton() {
		SoundManager.Instance.PlaySE( SoundDefine.SE_ENTER_2 );
		this.menuPanel.SetActive( false );
		Application.OpenURL( Define.URL_LANRITEC_TWIITER );
	}

	private void OnClickItemButton() {
		SoundManager.Instance.PlaySE( SoundDefine.SE_ENTER_2 );
		this.menuPanel.SetActive( false );

		// ゲーム内行動ログ：アイテムページへ遷移
		ZENNEMEXMgr.GetGAna.SendAnalysisAppView( "ITEM" );

		// Loads the item part of the menu scene directly through GoToScene, not the fade plus
		// GoToSceneWait path the footer buttons use.
		NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene( Define.SCENE_MENU , "item" , "" , false );
	}

	private void OnClickComicButton() {
		SoundManager.Instance.PlaySE( SoundDefine.SE_ENTER_2 );
		this.menuPanel.SetActive( false );

		// ゲーム内行動ログ：マンガページへ遷移
		ZENNEMEXMgr.GetGAna.SendAnalysisAppView( "MANGA" );

		NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene( Define.SCENE_MENU , "comic" , "" , false );
	}

	private void OnClickOptionButton() {
		SoundManager.Instance.PlaySE( SoundDefine.SE_ENTER_2 );
		this.menuPanel.SetActive( false );
		// The popup is parented under this object. isTopWnd is set before Init, so Update ignores
		// Escape until the ok button clears the flag and destroys the popup.
		GameObject popup = this.CreateGameObject( this.optionPrefab , this.gameObject );
		OptionPopUpEntity entity = popup.GetComponent<OptionPopUpEntity>();

		// ゲーム内行動ログ：オプションウィンドウ表示
		ZENNEMEXMgr.GetGAna.SendAnalysisAppView( "OPTION" );

		NHSingletonMonoBehaviour<DataManager>.Instance.isTopWnd = true;
		entity.Init();
		entity.okButton.onClickListener += delegate( GameObject obj ) {
			NHSingletonMonoBehaviour<DataManager>.Instance.isTopWnd = false;
			SoundManager.Instance.PlaySE( SoundDefine.SE_ENTER );
			Destroy( popup );
		};
	}

	private static MenuProfileAction.OnFinishApiListener profileFinishListener;

	private void OnClickProfileButton() {
		SoundManager.Instance.PlaySE( SoundDefine.SE_ENTER_2 );
		this.menuPanel.SetActive( false );
		// The current user's own id is written to profile_user_id before the popup is created and
		// initialized.
		NHSingletonMonoBehaviour<DataManager>.Instance.profile_user_id = NHSingletonMonoBehaviour<DataManager>.Instance.GetTUser().id;
		GameObject popup = this.CreateGameObject( this.profilePrefab , this.gameObject );
		this.AddPositionZ( popup, -10f, true );
		
		NHSingletonMonoBehaviour<DataManager>.Instance.isTopWnd = true;

		// ゲーム内行動ログ：プロフィールウィンドウ表示
		ZENNEMEXMgr.GetGAna.SendAnalysisAppView( "PROFILE" );

		MenuProfileAction pB_action = popup.GetComponent<MenuProfileAction>();
		pB_action.Init();
		// After the popup's API work finishes, the mypage status panel is refreshed only when the
		// current scene is mypage with the "top" part. It is found by its object name, so renaming
		// that object stops the refresh.
		pB_action.onFinishApiListener += delegate {
			// API通信後、画面に正しいデータを反映させる
			if( NHSingletonMonoBehaviour<SceneManager>.Instance.mScene.NowScene.scene == Define.SCENE_MYPAGE
			    && NHSingletonMonoBehaviour<SceneManager>.Instance.mScene.NowScene.parts == "top" ) {
				GameObject entityObj = GameObject.Find( "MypageStatusEntity(prefab)" );
				MypageStatusEntity entity = entityObj.GetComponent<MypageStatusEntity>();
				
				// 最新のユーザー情報を表示
				entity.SetUserData( NHSingletonMonoBehaviour<DataManager>.Instance.GetTUser() );
			}
		};
	}

	private void OnClickPasswordButton()
	{
		SoundManager.Instance.PlaySE( SoundDefine.SE_ENTER_2 );
		this.menuPanel.SetActive( false );

		// ゲーム内行動ログ：パスワードウィンドウ表示
		ZENNEMEXMgr.GetGAna.SendAnalysisAppView( "PASSWORD" );

		// isTopWnd is set here so Update ignores Escape while the password popup is up.
		NHSingletonMonoBehaviour<DataManager>.Instance.isTopWnd = true;
		GameObject popup = this.CreateGameObject( this.passwordPrefab , this.gameObject );
	}

	private void OnClickHelpButton()
	{
		SoundManager.Instance.PlaySE( SoundDefine.SE_ENTER_2 );
		this.menuPanel.SetActive( false );
		Application.OpenURL( Define.URL_HELP );
	}

}
