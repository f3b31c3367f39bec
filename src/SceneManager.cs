/*
 * Moves between screens, where each step is a scene plus a "parts" panel kept on the history stack
 * in Scene. A change within the same Unity scene only swaps the panel under MainPanel, which
 * happens on the next Update through mPartsChangeFlg. A change to another scene clears extra
 * sounds and textures and loads the level asynchronously. The manager survives scene loads and
 * owns the persistent loading, fade and curtain objects. It times out the loading display by
 * setting loading_err after 32 seconds. isWaitLoad blocks new moves while a delayed move is
 * pending, and isSceneLoad is set while a move is in progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

/// <summary>
/// ページ遷移を管理する
/// </summary>
public class SceneManager : NHSingletonMonoBehaviour<SceneManager>
{
	public Scene mScene = new Scene();

	/// <summary>
	/// Set by GoToScene and PrevScene and consumed by Update, so a panel swap is deferred to the
	/// next frame.
	/// </summary>
	private bool mPartsChangeFlg = false;

    private GameObject footer_root;

    private bool isWaitLoad = false;

    private GameObject loadingEntity;

	/// <summary>
	/// Seconds left before an active loading display counts as failed; 0 means no timer is running.
	/// </summary>
	private float loading_time;

	private bool loading_err;

	public bool IsLoadingErr()
	{
		return loading_err;
	}

	/// <summary>
	/// Clears the error and timer only; any popup has to be shown by the caller.
	/// </summary>
	public void ShowLoadingErrPopup()
	{
		loading_err = false;
		loading_time = 0.0f;
	}

	private GameObject blackFadeEntity;
	public FadeOutDirection fadeOutDirection;

	private GameObject curtinDirection;
	public CurtinAEDirection curtinAE;

	public bool isSceneLoad = false;

	/// <summary>
	/// Awake処理
	/// 起動中常に残っている為ここで初期ページデータを作成
	/// </summary>
	public void Awake()
	{
		// Duplicates return before DontDestroyOnLoad, so only one manager survives scene loads.
		if (this != Instance) {
			Destroy (this);
			return;
		}
		DontDestroyOnLoad (gameObject);

		mPartsChangeFlg = false;

		loadingEntity = CreateGameObject ("Prefabs/Common/LoadingEntity(Prefab)", gameObject);
		blackFadeEntity = CreateGameObject ("Prefabs/Common/BlackFadeEntity(Prefab)", gameObject);
		fadeOutDirection = blackFadeEntity.GetComponent<FadeOutDirection> ();

		// Both overlays get -15000 on Y through AddPositionY.
		AddPositionY (loadingEntity, -15000.0f);
		AddPositionY (blackFadeEntity, -15000.0f);

		DontDestroyOnLoad (loadingEntity);
		DontDestroyOnLoad (blackFadeEntity);

		loadingEntity.SetActive (false);
		blackFadeEntity.SetActive (false);

		curtinDirection = CreateGameObject ("Prefabs/AE/AE sq2_curtain", gameObject);
		curtinAE = curtinDirection.GetComponent<CurtinAEDirection> ();
		DontDestroyOnLoad (curtinDirection);
		curtinDirection.SetActive(false);

		// Starts at the Scene defaults ("logo", "top", empty param), which also seeds the history
		// stack.
		GoToScene (mScene.start_scene, mScene.start_parts, mScene.start_param);
	}

	/// <summary>
	/// Update処理
	/// </summary>
	void Update ()
	{
		// Init clears the flag only when a panel is actually built, so a missing MainPanel makes
		// this retry every frame.
		if (mPartsChangeFlg) {
			Init ();
		}
		if (loadingEntity.GetActive ()) {
			if (loading_time > 0) {
				// For example, after ShowLoading sets 32 s, about 1920 frames at 60 fps bring this
				// to 0. The timer only advances while the loading object is active.
				loading_time -= Time.deltaTime;
				if (loading_time <= 0) {
					loading_err = true; 
				}
			}
		}
	}

	/// <summary>
	/// パーツを初期化します。
	/// </summary>
	public void Init ()
	{
		// Clears isSceneLoad, so a same-scene move counts as finished once the panel is rebuilt.
		NHSingletonMonoBehaviour<SceneManager>.Instance.isSceneLoad = false;
		// Destroy is deferred to the end of the frame, so the old panel still exists while the new
		// one is created.
		RemovePanel ();
		CreatePanel ();
	}

	/// <summary>
	/// パネルを作ります。
	/// </summary>
	private void CreatePanel ()
	{
		GameObject mainPanel = GetMainPanel ();
		if (mainPanel == null) {
			return;
		}
		// For example, parts "top" appends "TopPanel" to panel_path, which Scene.SetScene built
		// from the scene name.
		string path = mScene.panel_path + ToTitleCase (mScene.NowScene.parts) + "Panel";
		GameObject obj = CreateGameObject (path, mainPanel);
		StopWatch.ShowTimerLog("CreatePanel CreateGameObject ");

		if (obj != null) {
			AddPositionZ (obj, 10f);
			mPartsChangeFlg = false;
		}
	}

	/// <summary>
	/// 指定のパーツへ移動する
	/// </summary>
	/// <param name='set_scene'>
	/// Set_scene.
	/// </param>
	/// <param name='set_parts'>
	/// Set_parts.
	/// </param>
	/// <param name='set_param'>
	/// Set_param.
	/// </param>
	public void GoToScene (string set_scene, string set_parts = null, string set_param = "", bool isDelay = false)
	{
		// Ignored entirely while GoToSceneWait is waiting, so the delayed move wins.
		if (isWaitLoad) {
			return;
		}

		if (!isSceneLoad)
            isSceneLoad = true;

		// Delayed moves reuse the stopwatch already started by GoToSceneWait.
		if (!isDelay) {
			StopWatch.Start ();
		}
		NHSingletonMonoBehaviour<DataManager>.Instance.isPopup = false;

		// The entry is pushed before comparing, so PrevScene here is the screen being left.
		mScene.SetScene (set_scene, set_parts, set_param);
		if (mScene.PrevScene.scene == mScene.NowScene.scene) {
			// With the same scene and null parts nothing is rebuilt, although the entry is still
			// pushed.
			if (mScene.NowScene.parts != null) {
				mPartsChangeFlg = true;
			} 
		} else {
			StopWatch.ShowTimerLog ("シーンを切り替える");
			SoundManager.Instance.ResetExBGM ();
			SoundManager.Instance.ResetExSE ();
			StopWatch.ShowTimerLog ("テクスチャを全て捨てる");
			ResourcesLoader.RemoveAllTexture ();
			StartCoroutine (LoadLevelAsync (mScene.NowScene.scene));
		}
	}

    IEnumerator LoadLevelAsync(string sceneName)
    {
		StopWatch.ShowTimerLog ("LoadLevelAsync開始");
        AsyncOperation ao = Application.LoadLevelAsync(sceneName);

        ao.allowSceneActivation = true;

        yield return ao;
		// Clears the flag only after the load completes, so a different-scene move counts as in
		// progress until then.
		isSceneLoad = false;
		StopWatch.ShowTimerLog ("LoadLevelAsync 完了");

    }

	/// <summary>
	/// MainPanelを取得する
	/// </summary>
	/// <returns>The main panel.</returns>
	private GameObject GetMainPanel ()
	{
		return GameObject.Find ("MainPanel");
	}

	/// <summary>
	/// isSceneLoad is set at once, before the wait, so callers see the move as in progress during
	/// the delay.
	/// </summary>
	public void GoToSceneWait (float wait, string set_scene, string set_parts = null, string set_param = "")
	{
        if(!isSceneLoad)
            isSceneLoad = true;

		StopWatch.Start ();
		StartCoroutine (GoToSceneWaitCol (wait, set_scene, set_parts, set_param));
	}

	private IEnumerator GoToSceneWaitCol (float wait, string set_scene, string set_parts = null, string set_param = "")
	{
		// A second delayed move while one is waiting is dropped.
		if (isWaitLoad) {
			yield break;
		}
		isWaitLoad = true;
		yield return new WaitForSeconds (wait);
		isWaitLoad = false;
		GoToScene (set_scene, set_parts, set_param, true);
	}

    public void PrevScene()
    {
		// The my-page screen is the bottom of history; an empty stack also reports my-page through
		// NowScene, which keeps RemoveLastScene from running on an empty list.
		if (mScene.NowScene.scene == Define.SCENE_MYPAGE) {
			return;
		}

        NHSingletonMonoBehaviour<DataManager>.Instance.isPopup = false;

        // The comparison is made before popping. For example, with [mypage/top, quest/list,
        // quest/detail], going back only rebuilds the panel for quest/list.
        if (mScene.PrevScene.scene == mScene.NowScene.scene)
        {
            mScene.RemoveLastScene();
            if (mScene.NowScene.parts != null)
            {
                mPartsChangeFlg = true;
            }
        }
        else
        {

            // With a single entry, PrevScene is empty, so this branch pops it and NowScene falls
            // back to mypage/top.
            mScene.RemoveLastScene();
            ResourcesLoader.RemoveAllTexture();
			StartCoroutine (LoadLevelAsync (mScene.NowScene.scene));
        }
    }

	/// <summary>
	/// Reloads the current entry's level without touching the stack or textures.
	/// </summary>
	public void ReloadScene()
	{
		StartCoroutine (LoadLevelAsync (mScene.NowScene.scene));
	}

	/// <summary>
	/// パネルを全て削除する
	/// </summary>
	public void RemovePanel ()
	{
		GameObject mainPanel = GetMainPanel ();
		if (mainPanel == null) {
			return;
		}
		foreach (Transform child in mainPanel.transform) {
			Destroy (child.gameObject);
		}
	}

	public void RemovePanelImmediate()
	{
		GameObject mainPanel = GetMainPanel ();
		if (mainPanel == null) {
			return;
		}
		// Copied first, as DestroyImmediate takes each child out of the transform at once.
		foreach (Transform child in mainPanel.transform.Cast<Transform> ().ToArray ()) {
			DestroyImmediate (child.gameObject);
		}
	}

	// 文字列を文頭大文字、それ以外 小文字にして返す
	public string ToTitleCase (string st)
	{
		// Uses the invariant culture, as the prefab names do. Words written entirely in upper case are
		// left unchanged.
		return CultureInfo.InvariantCulture.TextInfo.ToTitleCase (st);
	}

    public void SetFooterActive(bool isActive)
    {
        // The lookup is retried on each call until "Footer Root" is found, then cached.
        if (footer_root == null)
        {
            footer_root = GameObject.Find("Footer Root");
        }

        if (footer_root != null)
        {
            footer_root.SetActive(isActive);
        }
    }

	public string GetParam()
	{
		return mScene.NowScene.param;
	}

	public void ShowLoading()
	{
		loadingEntity.SetActive (true);
		// Gives the loading display 32 seconds before Update flags an error.
		loading_time = 3.2f * 10;
		loading_err = false;
	}

	public void HydeLoading()
	{
		loadingEntity.SetActive (false);
		loading_time = 0.0f;
		loading_err = false;
	}

	public void OpenCurtin()
	{
		// Each curtain method activates the object before calling it, so the component runs even
		// when it was hidden.
		curtinDirection.SetActive (true);
		curtinAE.Open ();
	}

	public void SetClosedCurtin()
	{
		curtinDirection.SetActive (true);
		curtinAE.SetClosed ();
	}

	public void CloseCurtin()
	{
		curtinDirection.SetActive (true);
		curtinAE.Close ();
	}

	public void HydeCurtin()
	{
		// Reset runs while still active, before deactivation.
		curtinAE.ResetCurtin ();
		curtinDirection.SetActive (false);
	}

	public bool IsCurtin()
	{
		// activeInHierarchy is also false when a parent is inactive.
		if (curtinDirection.activeInHierarchy)
			return true;
		else
			return false;
	}

	/// <summary>
	/// Returns false for eight screens: the battles, the tutorial, user registration, title, logo
	/// and shop. Every other screen returns true.
	/// </summary>
	public bool IsReloadTUser()
	{
		if (mScene.NowScene.scene == Define.SCENE_QUEST_BATTLE) {
			return false;
		}
		if (mScene.NowScene.scene == Define.SCENE_ONLINE_BATTLE) {
			return false;
		}
		if (mScene.NowScene.scene == Define.SCENE_TUTORIAL) {
			return false;
		}
		if (mScene.NowScene.scene == Define.SCENE_TUTORIAL_BATTLE) {
			return false;
		}
		if (mScene.NowScene.scene == Define.SCENE_USER_REGIST) {
			return false;
		}
		if (mScene.NowScene.scene == Define.SCENE_TITLE) {
			return false;
		}
		if (mScene.NowScene.scene == Define.SCENE_LOGO) {
			return false;
		}
		if (mScene.NowScene.scene == Define.SCENE_SHOP) {
			return false;
		}
		return true;
	}
}

/// <summary>
/// ページの情報を管理する
/// </summary>
public class Scene
{
	/// <summary>
	/// One history entry: the Unity scene name, the panel name and a free-form parameter.
	/// </summary>
	public class SceneObject
	{
		public string scene = string.Empty;
		public string parts = string.Empty;
		public string param = string.Empty;

		public SceneObject (string scene, string parts, string param)
		{
			this.scene = scene;
			this.parts = parts;
			this.param = param;
		}
	}

	/// <summary>
	/// Navigation history; the last entry is the current screen.
	/// </summary>
	List<SceneObject> mSceneStack = new List<SceneObject> ();

	public string start_scene = "logo";
	public string start_parts = "top";
	public string start_param = string.Empty;


	public string panel_path = string.Empty;

	public void SetScene (string set_scene, string set_parts, string set_param)
	{
		// panel_path follows each new scene, and RemoveLastScene recomputes it on the way back.
		panel_path = Define.SCENE_PREFAB_PATH + set_scene + "/";
        // Reaching my-page top restarts history, so going back from there has nowhere to return.
        if (set_scene == Define.SCENE_MYPAGE && set_parts == "top")
        {
            mSceneStack.Clear();
        }
		mSceneStack.Add (new SceneObject (set_scene, set_parts, set_param));
	}

    /// <summary>
    /// Resets history to a single my-page top entry without changing panel_path.
    /// </summary>
    public void ClearSceneStack()
    {
        mSceneStack.Clear();
        mSceneStack.Add(new SceneObject(Define.SCENE_MYPAGE, "top", string.Empty));
    }

	/// <summary>
	/// 現在のページ情報を取得する
	/// </summary>
	public SceneObject NowScene {
		get {
			// An empty stack yields a new my-page top object that is not stored, so changing it
			// has no lasting effect.
			return mSceneStack.Count == 0
				? new SceneObject (Define.SCENE_MYPAGE, "top", string.Empty)
				: mSceneStack [mSceneStack.Count - 1];
		}
	}

	public void RemoveLastScene()
	{
		// Needs at least one entry: List.RemoveAt(-1) on an empty list throws.
		mSceneStack.RemoveAt (mSceneStack.Count - 1);
		panel_path = Define.SCENE_PREFAB_PATH + NowScene.scene + "/";
	}

	public SceneObject PrevScene {
		get {
			// With fewer than two entries, an all-empty entry is returned; it never matches a real
			// scene name, so callers take the different-scene path.
			if (mSceneStack.Count >= 2) {
				return mSceneStack [mSceneStack.Count - 2];
			} else {
				return new SceneObject (string.Empty, string.Empty, string.Empty);
			}
		}
	}
}
