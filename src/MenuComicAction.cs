/*
 * Runs the menu comic screen. Start wires the back button, fills the manga entity, and sends both
 * the arrow buttons and the flicks into TurnPage, which plays the page sound and scrolls one page
 * either way. The back button and the escape input both return to the previous scene.
 */
using UnityEngine;

/**
 * メニュー 漫画画面アクション
 */
public class MenuComicAction : RootAction {

	public UIButton backButton;
	public MangaEntity mangaEntity;
	public ComicDragEntity comicDragEntity;

	/**
	 * 初期化
	 */
	private void Start () {
		backButton.onClickListener += delegate(GameObject obj) {
			OnClickBackButton(obj);
		};

		// 解放済みの話をプルダウンに並べ、タイトルを表示(話を選ぶと既読になる)
		mangaEntity.SetData();

		mangaEntity.leftButton.onClickListener += delegate(GameObject obj) {
			TurnPage(-1);
		};
		mangaEntity.rightButton.onClickListener += delegate(GameObject obj) {
			TurnPage(1);
		};

		// 左フリックで次、右フリックで前のページ(ボタンが使える時のみ)
		comicDragEntity.onLeftFlickListener += delegate() {
			if (mangaEntity.rightButton.isEnabled) {
				TurnPage(1);
			}
		};
		comicDragEntity.onRightFlickListener += delegate() {
			if (mangaEntity.leftButton.isEnabled) {
				TurnPage(-1);
			}
		};
	}

	/**
	 * 更新
	 */
	private void Update () {
		if (CheckInputEscape()) {
			// The back button's own object is passed, so escape goes through the same path as a
			// tap.
			OnClickBackButton(backButton.gameObject);
		}
	}

	/**
	 * [命令]バックボタンを押した
	 */
	private void OnClickBackButton(GameObject obj) {
		SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
		NHSingletonMonoBehaviour<SceneManager>.Instance.PrevScene();
	}

	/**
	 * [命令]ページをめくる
	 */
	private void TurnPage(int add) {
		SoundManager.Instance.PlaySE(SoundDefine.SE_COMIC);
		mangaEntity.ScrollComic(add);
	}
}
