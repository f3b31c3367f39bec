/*
 * Init hides the card, wires close, edit and send, then fills the card from the stored user or
 * from ProfileOtherUserApi. Sending stamps the API time, posts the name and comment inputs through
 * ProfileChangeInfoApi, refreshes the card from the reply and raises onFinishApiListener. Both
 * requests create a fresh API object per call and destroy it after the reply. Both also share
 * ShowRequestError, whose retry calls the same request method again.
 */
using UnityEngine;

/// <summary>
/// Profile popup: shows the user named by DataManager.profile_user_id and, for oneself, sends the
/// edited name and comment.
/// </summary>
public class MenuProfileAction : RootAction
{
	public UserProfileEntity userProfileEntity;

	//API通信後を伝えるリスナ
	public delegate void OnFinishApiListener();
	/// <summary>
	/// Raised only after a successful name and comment change, never after fetching another user.
	/// </summary>
	public event OnFinishApiListener onFinishApiListener;

	public void Init()
	{
		// HiddenData runs before any SetData, which for another user comes only once the request
		// returns.
		userProfileEntity.HiddenData();
		userProfileEntity.closeButton.onClickListener += OnClickCloseButton;
		userProfileEntity.editButton.onClickListener += OnClickEditButton;
		userProfileEntity.sendButton.onClickListener += OnClickSendButton;

		// Oneself is shown from the stored user; anyone else is fetched first.
		if (DataManager.Instance.profile_user_id == DataManager.Instance.GetTUser().id)
		{
			userProfileEntity.SetData(DataManager.Instance.GetTUser());
		}
		else
		{
			RequestOtherUserApi();
		}
	}

	void OnClickCloseButton(GameObject obj)
	{
		DataManager.Instance.isTopWnd = false;
		SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
		Destroy(gameObject);
	}

	void OnClickEditButton(GameObject obj)
	{
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		userProfileEntity.ChangeEditView();
	}

	void OnClickSendButton(GameObject obj)
	{
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		TimeUtil.UpdateApiTimeStamp();
		RequestChangeInfoApi();
	}

	/// <summary>
	/// 通信失敗: タイムアウトと失敗はリトライ、それ以外はエラーコード 900001
	/// </summary>
	void ShowRequestError(string status, System.Action retry)
	{
		if(status == "TIMEOUT" || status == "FAILED")
		{
			CommonPopupEntity entity = CreatePopUp(1,gameObject,Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE,Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY,"str_retry",string.Empty);
			entity.yesButton.onClickListener += delegate(GameObject obj)
			{
				SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
				entity.Hide();
				// retry is the request method that failed, so it builds a new API object and reads
				// its arguments again.
				retry();
			};
			entity.Show();
		}
		else
		{
			ShowErrorPopUp(gameObject,900001);
		}
	}

	/// <summary>
	/// 他ユーザー情報取得
	/// </summary>
	void RequestOtherUserApi()
	{
		ProfileOtherUserApi apiObj = CreateGameObject("Prefabs/Api/ProfileOtherUserApi", gameObject).GetComponent<ProfileOtherUserApi>();

		apiObj.endRequestListener += delegate(string status)
		{
			if(status == "OK")
			{
				if(apiObj.dto.errorCode == 0)
				{
					userProfileEntity.SetData(apiObj.dto.tUser);
				}
				else
				{
					ShowErrorPopUp(gameObject,apiObj.dto.errorCode);
				}
			}
			else
			{
				ShowRequestError(status, RequestOtherUserApi);
			}

			// Destroyed whatever the outcome, and a retry from the popup creates its own object.
			Destroy(apiObj.gameObject);
		};

		apiObj.Request(DataManager.Instance.profile_user_id);
	}

	/// <summary>
	/// 名前・ひとこと変更
	/// </summary>
	void RequestChangeInfoApi()
	{
		ProfileChangeInfoApi apiObj = CreateGameObject("Prefabs/Api/ProfileChangeInfoApi", gameObject).GetComponent<ProfileChangeInfoApi>();

		apiObj.endRequestListener += delegate(string status)
		{
			if(status == "OK")
			{
				if(apiObj.dto.errorCode == 0)
				{
					// The api has already stored the user; the card and the caller show it.
					userProfileEntity.SetData(apiObj.dto.tUser);
					if(onFinishApiListener != null)
					{
						onFinishApiListener();
					}
				}
				else
				{
					ShowErrorPopUp(gameObject,apiObj.dto.errorCode);
				}
			}
			else
			{
				ShowRequestError(status, RequestChangeInfoApi);
			}

			Destroy(apiObj.gameObject);
		};

		// The inputs are read at send time, so a retry sends whatever they hold then.
		apiObj.Request(userProfileEntity.userNameInput.value, userProfileEntity.userCommentInput.value);
	}
}
