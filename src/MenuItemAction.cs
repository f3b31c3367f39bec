/*
 * Shows the menu item screen, filling the item counts and the money display from DataManager, and
 * returns to the previous scene on the back button or escape.
 */
using UnityEngine;

/**
 * メニュー アイテム画面アクション
 */
public class MenuItemAction : RootAction {

	private MenuModel mModel;

	public UIButton backButton;
	public ItemNumListEntity itemNumListEntity;
	public UserMoneyEntity userMoneyEntity;

	/**
	 * 初期化
	 */
	private void Start () {
		mModel = GetComponent<MenuModel>();

		// Init runs first, ahead of the GetTicketPItem call below on the same model.
		mModel.Init();

		backButton.onClickListener += delegate(GameObject obj) {
			OnClickBackButton(obj);
		};

		// 所持アイテム数とチケット数を表示
		itemNumListEntity.SetData(NHSingletonMonoBehaviour<DataManager>.Instance.GetTItemList());
		userMoneyEntity.SetUserData(NHSingletonMonoBehaviour<DataManager>.Instance.GetTUser(), mModel.GetTicketPItem());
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
		NHSingletonMonoBehaviour<SceneManager>.Instance.PrevScene();
	}
}
