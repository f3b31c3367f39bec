/*
 * Runs the present-box popup, where the player claims one present or all of them through a server
 * request. Init fills the list from the cached present data and hooks a handler to each icon's get
 * button and to the back and all-get buttons. A successful response replaces the cached user,
 * chara, pet, item, accessory and present data, rebuilds the icons and shows a confirmation popup.
 * The back button notifies onDestroyListener subscribers, then destroys the popup.
 */
using UnityEngine;

public class MypagePresentAction : RootAction
{
	private MypageTopModel mModel;

	public PresentListEntity presentListEntity;

	//破棄を伝えるリスナ	
	public delegate void OnDestroyListener();
	public event OnDestroyListener onDestroyListener;

	/// <summary>
	/// Invokes the event only when a handler is subscribed, because invoking a null event throws.
	/// </summary>
	private void SendDestroyListener()
	{
		if(onDestroyListener != null)
		{
			onDestroyListener();
		}
	}

	// Use this for initialization
	void Start ()
	{
	
	}

	/// <summary>
	/// Must be called after the popup is created, since Start does nothing and handlers are
	/// attached only here and after a successful claim.
	/// </summary>
	public void Init()
	{
		mModel = GetComponent<MypageTopModel>();

		presentListEntity.Init(DataManager.Instance.GetTPresentList());

		foreach(PresentIconEntity entity in presentListEntity.allIconEntityList)
		{
			entity.getButton.onClickListener += OnClickSingleGetButton;
		}

		presentListEntity.backButton.onClickListener += OnClickBackButton;
		presentListEntity.allGetButton.onClickListener += OnClickAllGetButton;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnClickBackButton(GameObject obj)
	{
		SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
		SendDestroyListener();
		UnityEngine.Object.Destroy(this.gameObject);
	}

	void OnClickSingleGetButton(GameObject obj)
	{
		SoundManager.Instance.PlaySE(SoundDefine.SE_UNIT_TAP);

		// The clicked object is the get button inside an icon, so the icon is found by searching
		// up from it.
		PresentIconEntity entity = obj.GetComponentInParent<PresentIconEntity>();

		TimeUtil.UpdateApiTimeStamp();
		// The id is wrapped as a one-element JSON array; a present with id 42 is sent as "[42]".
		requestApi("[" + entity.tPresemt.id + "]","part");
	}

	void OnClickAllGetButton(GameObject obj)
	{
		SoundManager.Instance.PlaySE(SoundDefine.SE_UNIT_TAP);

		TimeUtil.UpdateApiTimeStamp();
		// No ids are needed when claiming everything, so an empty string is sent with "all".
		requestApi(string.Empty, "all");
	}

	/// <summary>
	/// プレゼント受け取り
	/// </summary>
	void requestApi(string idsJson, string getType)
	{
		MypageGetPresentApi apiObj = CreateGameObject("Prefabs/Api/MypageGetPresentApi", gameObject).GetComponent<MypageGetPresentApi>();

		apiObj.endRequestListener += delegate(string status)
		{
			if(status == "OK")
			{
				if(apiObj.dto.errorCode == 0)
				{

					DataManager.Instance.SetTUser(apiObj.dto.tUser);
					DataManager.Instance.SetTCharaList(apiObj.dto.tCharaList);
					DataManager.Instance.SetTPetList(apiObj.dto.tPetList);
					DataManager.Instance.SetTItemList(apiObj.dto.tItemList);
					DataManager.Instance.SetTAccessoriesList(apiObj.dto.tAccessoriesList);
					DataManager.Instance.SetTPresentList(apiObj.dto.tPresentList);

					//一度アイコンを消去
					presentListEntity.AllIconClear();

					//再度アイコンを生成
					presentListEntity.Init(DataManager.Instance.GetTPresentList());
						
					foreach(PresentIconEntity entity in presentListEntity.allIconEntityList)
					{
						entity.getButton.onClickListener += OnClickSingleGetButton;
					}

					CommonPopupEntity popupEntity = CreatePopUp(1 , gameObject);
					popupEntity.SetTitleLabel(Define.POPUP_MES_PRESENT_TITLE);
					
					string message = string.Empty;
					message = Define.POPUP_MES_PRESENT_DETAIL;
					
					popupEntity.SetDetailLabel(message);
					popupEntity.yesButton.onClickListener += delegate(GameObject obj2)
					{
						SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
						popupEntity.Hide();
					};

					popupEntity.Show();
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
                    // A retry re-sends the same ids and claim type through a fresh API object.
                    requestApi(idsJson, getType);
		        };
		        entity.Show();
			}
			else
			{
		        ShowErrorPopUp(gameObject,900001);
			}
				
			// Runs after every outcome, so each request's API object is removed once its response
			// is handled.
			Destroy(apiObj.gameObject);
		};
		
		apiObj.Request(idsJson,getType);
	}
}
