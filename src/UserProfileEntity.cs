/*
 * Profile panel that fills the level, name and comment labels and the matching inputs from a user
 * record. It shows the edit button only when that record has the same id as the user DataManager
 * returns, and switches between the show and edit views.
 */
using NorveRio;
using UnityEngine;

public class UserProfileEntity : NHGameObject {
	public UIButton closeButton;
	public UIButton editButton;
	public UIButton sendButton;

	public UILabel userLvLabel;
	public UILabel userNameLabel;
	public UILabel userCommentLabel;

	private TUser tSelfUser;
	private TUser tTargetUser;

	public UIInput userNameInput;
	public UIInput userCommentInput;

	public GameObject showViewObj;
	public GameObject editViewObj;

	/// <summary>
	/// Hides both views and blanks only the level label.
	/// </summary>
	public void HiddenData() {
		showViewObj.SetActive (false);
		editViewObj.SetActive (false);
		userLvLabel.text = string.Empty;
	}

	public void SetData(TUser tUser) {

		tSelfUser = DataManager.Instance.GetTUser();
		tTargetUser = tUser;

		userLvLabel.text = "Lv" + tUser.level;
		userNameLabel.text = tUser.name;
		userCommentLabel.text = tUser.hitokoto;

		// Input設定
		userNameInput.value = tUser.name;
		userCommentInput.value = tUser.hitokoto;
		userNameInput.SetTmpStr ();
		userCommentInput.SetTmpStr ();
		// 自分のデータ以外は編集ボタンを見せない
		editButton.gameObject.SetActive ((tSelfUser.id == tTargetUser.id));

		// SetData always ends in the show view.
		ChangeShowView ();
	}

	public void ChangeShowView() {
		showViewObj.SetActive (true);
		editViewObj.SetActive (false);
	}

	public void ChangeEditView() {
		showViewObj.SetActive (false);
		editViewObj.SetActive (true);
	}
}
