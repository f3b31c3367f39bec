/*
 * Start shows the stored code and wires the buttons, and OK sends the typed password through a
 * ProfileMakePasswordApi object created for that request. Its listener handles each outcome.
 * Status OK with error code 0 shows the returned code and a finish popup, while a nonzero code
 * shows that error. Timeout or failure offers a retry that sends again, and any other status shows
 * error 900001. The API object is destroyed after each reply.
 */
using UnityEngine;

/// <summary>
/// Takeover password popup: sets the password for a device change and shows the takeover code
/// (t_user.unique_id) to enter on the new device.
/// </summary>
public class MenuPasswordAction : RootAction {

	public UIButton okButton;
	public UIButton cancelButton;
	public UIInput passwordInput;
	public UILabel codeLabel;

	// Use this for initialization
	void Start () {

		okButton.onClickListener += (go) =>
		{
			OnClickOkButton(go);
		};

		cancelButton.onClickListener += (go) =>
		{
			OnClickBackButton(go);
		};

		codeLabel.text = NHSingletonMonoBehaviour<DataManager>.Instance.GetTUser().unique_id;
		passwordInput.SetTmpStr ();
	}

	void OnClickBackButton(GameObject obj)
	{
		// FooterAction sets isTopWnd when it opens this popup; only this popup clears it.
		NHSingletonMonoBehaviour<DataManager>.Instance.isTopWnd = false;
		SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
		Destroy(gameObject);
	}

	void OnClickOkButton(GameObject obj)
	{
		SoundManager.Instance.PlaySE (SoundDefine.SE_UNIT_TAP);
		TimeUtil.UpdateApiTimeStamp();
		RequestMakePasswordApi ();
	}

	void RequestMakePasswordApi()
	{
		// Each request gets its own API object under this popup, so a retry builds a new one
		// instead of reusing the destroyed one.
		ProfileMakePasswordApi apiObj = CreateGameObject("Prefabs/Api/ProfileMakePasswordApi", this.gameObject).GetComponent<ProfileMakePasswordApi>();
		apiObj.endRequestListener  += (status) => 
		{
			if(status == "OK")
			{
					if(apiObj.dto.errorCode == 0)
					{
						// The label takes unique_id from the reply rather than from the stored
						// user.
						codeLabel.text = apiObj.dto.tUser.unique_id;
						//成功ポップアップ表示
						CommonPopupEntity popupEntity = CreatePopUp (1, this.gameObject);
						popupEntity.SetTitleLabel(Define.POPUP_MES_PROFILE_TITLE);
						popupEntity.SetDetailLabel(Define.POPUP_MES_MAKE_PASS_FINISH);
						popupEntity.yesButton.onClickListener += (obj) => {
							SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
							popupEntity.Hide();
						};
						popupEntity.Show();
					}
					else
					{
						//エラー
						ShowErrorPopUp(this.gameObject, apiObj.dto.errorCode);
					}
			}
			else if(status == "TIMEOUT" || status == "FAILED")
			{
				CommonPopupEntity entity = CreatePopUp(1, this.gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY, 
				                                       "str_retry", string.Empty);
				entity.yesButton.onClickListener += (obj) => {
					//リトライ
					SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
					entity.Hide();
					// The password is read from the input again here, so the retry sends whatever
					// the field holds at that moment.
					RequestMakePasswordApi();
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

		apiObj.Request (passwordInput.value);
	}
}
