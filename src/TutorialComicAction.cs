/*
 * Shows the tutorial comic: it marks the comic as read up to 2 and loads tutorial data into the
 * manga viewer. Back, Escape, arrow buttons and flicks are routed to page scrolling or to the
 * previous scene.
 */
using UnityEngine;

/**
 * チュートリアルコミック画面アクション
 */
public class TutorialComicAction : RootAction {

	private TutorialComicModel mModel;
	
	public UIButton backButton;
	public MangaEntity mangaEntity;
	public ComicDragEntity comicDragEntity;

	/**
	 * 初期化
	 */
	private void Start () {
		mModel = GetComponent<TutorialComicModel>();
		
		mModel.Init();

		backButton.onClickListener += delegate(GameObject obj) {
			OnClickBackButton(obj);
		};

        // 漫画既読フラグを強制的に現在話まで(2話)に進める
        PlayerPrefsUtil.SaveInt(Define.PREFS_KEY_COMIC_1, 2);

        mangaEntity.SetDataForTutorial();
		
		mangaEntity.leftButton.onClickListener += delegate(GameObject obj) {
			OnClickLeftButton(obj);
		};
		mangaEntity.rightButton.onClickListener += delegate(GameObject obj) {
			OnClickRightButton(obj);
		};

		// A left flick pages forward (+1) and a right flick pages back (-1), each only while the
		// matching arrow button is enabled, so flicks stop at the same ends as the buttons.
		comicDragEntity.onLeftFlickListener += delegate() {
			if (mangaEntity.rightButton.isEnabled) {
				mangaEntity.ScrollComic(1);
				SoundManager.Instance.PlaySE(SoundDefine.SE_COMIC);
			}
		};
		
		comicDragEntity.onRightFlickListener += delegate() {
			if (mangaEntity.leftButton.isEnabled) {
				mangaEntity.ScrollComic(-1);
				SoundManager.Instance.PlaySE(SoundDefine.SE_COMIC);	
			}
		};
	}

	/**
	 * 更新
	 */
	private void Update () {
		if (CheckInputEscape()) {
			OnClickBackButton(backButton.gameObject);
		}
	}

	/**
	 * [命令]バックボタンを押した
	 */
	private void OnClickBackButton(GameObject obj) {
		SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
		// Restores the footer before returning to the previous scene.
		SetFooterActive(true);
		NHSingletonMonoBehaviour<SceneManager>.Instance.PrevScene();
	}
	
	/**
	 * [命令]マンガ左ボタンを押した
	 */
	private void OnClickLeftButton(GameObject obj) {
		SoundManager.Instance.PlaySE(SoundDefine.SE_COMIC);
		mangaEntity.ScrollComic(-1);
	}
	
	/**
	 * [命令]マンガ右ボタンを押した
	 */
	private void OnClickRightButton(GameObject obj) {
		SoundManager.Instance.PlaySE(SoundDefine.SE_COMIC);
		mangaEntity.ScrollComic(1);
	}
	
}
