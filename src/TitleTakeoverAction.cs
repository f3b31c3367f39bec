/*
 * Runs the device-change screen, where the player enters a code and password to move an existing
 * account onto this device. Start wires the OK and cancel buttons and shows the stored user name.
 * OK first sends a check request, and its popup names the found account and asks for confirmation.
 * Confirming sends the takeover request with the same field values. Both requests share one
 * response pattern: error popup, retry popup or success popup, then the api object is destroyed.
 * Pressing either button clears DataManager.isTopWnd, which the title screen sets while this
 * screen is open to block its own Escape handling.
 */
using UnityEngine;
using System.Xml.XPath;

public class TitleTakeoverAction : RootAction {

	public UIButton okButton;
	public UIButton cancelButton;
	public UIInput codeInput;
	public UIInput passwordInput;
	public UILabel label5;

	/// <summary>
	/// Name decoded from Base64 prefs data, used only to fill label5.
	/// </summary>
	private string tUserName;

	// Use this for initialization
	void Start () {

		okButton.onClickListener += (go) =>
		{
			OnClickOkButton(go);
		};

		//やめるボタンを押したとき
		cancelButton.onClickListener += (go) =>
		{
			OnClickBackButton(go);
		};

		tUserName = ConvertUtil.FromBase64 (PlayerPrefsUtil.LoadString (Define.PREFS_KEY_USER_NAME));
		label5.text = Localization.Get ("takeover_05").Replace ("#user_name#", tUserName);
		// The label with the previous user's name is hidden when the decoded name is empty.
		label5.gameObject.SetActive (tUserName.Length > 0);

		codeInput.SetTmpStr ();
		passwordInput.SetTmpStr ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Escape is ignored while any popup, loading, scene load or pending quest result is
		// active, so it cannot close the screen underneath them.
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
		
		if ( Input.GetKeyDown(KeyCode.Escape) )
		{
			// Escape goes through cancelButton.Click, so it runs the same handler as a tap, but
			// only while the button is active and IsButtonEvent allows it.
			if(cancelButton.gameObject.GetActive() && cancelButton.IsButtonEvent())
			{
				cancelButton.Click();
			}
		}
	}

	void OnClickBackButton(GameObject obj)
	{
		NHSingletonMonoBehaviour<DataManager>.Instance.isTopWnd = false;
		SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
		Destroy(gameObject);
	}
	void OnClickOkButton(GameObject obj)
	{
		// Cleared before the request so the title screen's Update guard no longer blocks on this
		// window.
		NHSingletonMonoBehaviour<DataManager>.Instance.isTopWnd = false;
		SoundManager.Instance.PlaySE (SoundDefine.SE_UNIT_TAP);
		RequestCheckTakeoverApi ();
	}

	void RequestCheckTakeoverApi()
	{
		// The api object is parented under this screen, and its listener is attached before
		// Request is called.
		GameObject gameObject = CreateGameObject("Prefabs/Api/TitleCheckTakeoverApi", this.gameObject);
		TitleCheckTakeoverApi apiObj = gameObject.GetComponent<TitleCheckTakeoverApi>();
		apiObj.endRequestListener  += (status) => 
		{
			// Status "OK" with errorCode 0 is success, and a nonzero code shows that error.
			// "TIMEOUT" or "FAILED" offers a retry, and any other status shows error 900001.
			if(status == "OK")
			{
					if(apiObj.dto.errorCode == 0)
					{
						//成功ポップアップ表示
						CommonPopupEntity popupEntity = CreatePopUp (2, this.gameObject);
						popupEntity.SetTitleLabel(Define.POPUP_MES_PROFILE_TITLE);
						string mess0 = Define.POPUP_MES_TAKEOVER_CHECK_DETAIL;
						mess0 = mess0.Replace("#user_name#", apiObj.dto.tUser.name);
						popupEntity.SetDetailLabel(mess0);

						// Yes stamps the api time, then sends the actual takeover using whatever
						// the input fields hold at that moment.
						popupEntity.yesButton.onClickListener += (obj) => {
							SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
							popupEntity.Hide();
							TimeUtil.UpdateApiTimeStamp();
							RequestTakeoverApi();
						};
						popupEntity.noButton.onClickListener += (obj) => {
							SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
							popupEntity.Hide();
							Destroy(this.gameObject);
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
				string mess = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;
				CommonPopupEntity entity = CreatePopUp(1, this.gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, mess, 
				                                       "str_retry", string.Empty);
				entity.yesButton.onClickListener += (obj) => {
					//リトライ
					SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
					entity.Hide();
					// The retry rebuilds the api object and rereads codeInput and passwordInput,
					// so edited fields are resent.
					RequestCheckTakeoverApi();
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
		
		// Both values are read here at send time rather than stored, so each retry or follow-up
		// request uses the current field contents.
		apiObj.Request (codeInput.value, passwordInput.value);
	}

	void RequestTakeoverApi()
	{
		GameObject gameObject = CreateGameObject("Prefabs/Api/TitleTakeoverApi", this.gameObject);
		TitleTakeoverApi apiObj = gameObject.GetComponent<TitleTakeoverApi>();
		apiObj.endRequestListener  += (status) => 
		{
			if(status == "OK")
			{
					if(apiObj.dto.errorCode == 0)
					{
						// Saving this key makes TitleTopAction.OnClickGameStartButton send a
						// terminal that has a terminal id to Login instead of RequestGetMaster.
						PlayerPrefsUtil.SaveBool(Define.PREFS_KEY_TUTORIAL_FINISH, true);
						//成功ポップアップ表示
						CommonPopupEntity popupEntity = CreatePopUp (1, this.gameObject);
						popupEntity.SetTitleLabel(Define.POPUP_MES_PROFILE_TITLE);
						string mess0 = Define.POPUP_MES_TAKEOVER_FINISH;
						popupEntity.SetDetailLabel(mess0);
						
						popupEntity.yesButton.onClickListener += (obj) => {
							SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
							popupEntity.Hide();
							// The whole takeover screen closes only after the player acknowledges
							// the finish popup.
							Destroy(this.gameObject);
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
				string mess = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;
				CommonPopupEntity entity = CreatePopUp(1, this.gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, mess, 
				                                       "str_retry", string.Empty);
				entity.yesButton.onClickListener += (obj) => {
					//リトライ
					SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
					entity.Hide();
					// The retry repeats only the takeover step, not the earlier check.
					RequestTakeoverApi();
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
		
		apiObj.Request (codeInput.value, passwordInput.value);
	}

}
