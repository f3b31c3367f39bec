/*
 * Shows the player's pets: a list of pet icons and a status panel for the one last tapped, with a
 * button that sends that pet to the server through CharaChangePetApi. Start refreshes UnitModel,
 * wires the buttons and fetches the two panel components, and only then shows the first owned pet,
 * so InitEntity must run before the panel is touched. mPetStatusEntity.pPet is the shared state:
 * icon taps replace it and the request sends its id. With no pets, a notice popup appears and the
 * leader button only plays a cancel sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitPetAction : RootAction
{
	public UIButton mBackButton;
	public UIButton mPartyButton;
	public UIButton mListButton;
	public UIButton mPetButton;
	public UIButton mDoLeaderButton;
	public GameObject mChangeCharaPanel;
	private ChangeCharaEntity mChangeCharaEntity;
	public GameObject mPetStatusPanel;
	private PetStatusEntity mPetStatusEntity;
	public GameObject mPopupPanel;
	/// <summary>
	/// Holds the first owned pet from Start, or null when there is none. Only its null check gates
	/// the leader request; the id actually sent comes from the status panel.
	/// </summary>
	private PPet defaultPPet;

	UnitModel mModel;
	
	void Start()
	{
		Invoke("PlayMypageBGM", 0.1f);
		
		mModel = GetComponent<UnitModel>();
		mModel.UpdateDto();
		
		InitButton();
		InitEntity();

		//初期化, 一番最初に所持しているペットを1体を抽出.
		List<PPet> pet_list = mModel.GetPPetList();
		defaultPPet = null;
		// A null or empty list leaves defaultPPet null, and SetPPet below receives that null.
		if (pet_list != null && pet_list.Count > 0) {
			defaultPPet = pet_list[0];
		}

		mPetStatusEntity.SetPPet(defaultPPet);
		mChangeCharaEntity.InitPetStatus(mPetStatusEntity);
		mChangeCharaEntity.InitListener = SetIconEvents;

		//ペットを所持していないかチェック.
		if (defaultPPet == null) {
			CommonPopupEntity entity = CreatePopUp(1, gameObject);
			entity.SetTitleLabel(string.Empty);
			entity.SetDetailLabel(Define.POPUP_MES_CHARA_PET_NONE);
			entity.yesButton.onClickListener += delegate(GameObject obj) {
				SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
				entity.Hide();
			};
			entity.Show();
		}
	}

	/// <summary>
	/// A tap shows the pet in the status panel before SelectIcon, so a following leader request
	/// sends this pet's id. Icons whose button already reports IsButtonEvent are skipped.
	/// </summary>
	private void SetIconEvents(bool is_fadeout) 
	{
		for (int idx = 0; idx < mChangeCharaEntity.allIconEntityList.Count; idx++) {
			CharaIconEntity entity = mChangeCharaEntity.allIconEntityList[idx];
			if (entity.button.IsButtonEvent()) {
				continue;
			}
			entity.button.onClickListener += delegate(GameObject obj) {
				SoundManager.Instance.PlaySE(SoundDefine.SE_CHARA_SELECT);
				mPetStatusEntity.SetPPet(entity.pPet);
				mChangeCharaEntity.SelectIcon(entity);
			};
		}
	}

	void Update()
	{
		if (CheckInputEscape())
		{
			OnClickBackButton(mBackButton.gameObject);
		}
	}
	
	private void InitButton()
	{
		mBackButton.onClickListener += delegate(GameObject obj) {
			OnClickBackButton(obj);
		};
		mPartyButton.onClickListener += delegate(GameObject obj) {
			OnClickPartyButton(obj);
		};
		mListButton.onClickListener += delegate(GameObject obj) {
			OnClickListButton(obj);
		};
		mPetButton.onClickListener += delegate(GameObject obj) {
			OnClickPetButton(obj);
		};
		mDoLeaderButton.onClickListener += delegate(GameObject obj) {
			OnClickLeaderButton(obj);
		};
	}
	
	private void InitEntity()
	{
		mChangeCharaEntity = mChangeCharaPanel.GetComponent<ChangeCharaEntity>();
		mPetStatusEntity = mPetStatusPanel.GetComponent<PetStatusEntity>();
	}

	void OnClickBackButton(GameObject obj)
	{
		// Leaves with PrevScene rather than a fixed scene, and no state blocks it.
		SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
		NHSingletonMonoBehaviour<SceneManager>.Instance.PrevScene();
	}

	void OnClickPartyButton(GameObject obj)
	{
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_UNIT, "party");
	}

	void OnClickListButton(GameObject obj)
	{
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_UNIT, "list");
	}
		
	void OnClickPetButton(GameObject obj)
	{
		// The pet screen is already shown, so only the sound plays.
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
	}

	void OnClickLeaderButton(GameObject obj)
	{
		if (defaultPPet == null) {
			SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
		} else {
			SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
			TimeUtil.UpdateApiTimeStamp();
			RequestApi();
		}
	}

	/// <summary>
	/// On success the model is refreshed and the pet is re-read by id so the panel shows the
	/// server's values, then a confirmation popup opens. On a timeout or failure, a retry calls
	/// this again and reads the panel's pet id anew. Other statuses show the fixed error code, and
	/// the api object is destroyed after every reply.
	/// </summary>
	private void RequestApi()
	{
		CharaChangePetApi apiObj = CreateGameObject("Prefabs/Api/CharaChangePetApi", gameObject).GetComponent<CharaChangePetApi>();
		apiObj.endRequestListener += (string status) => {
			if (status == "OK") {
				if (apiObj.dto.errorCode == 0) {
					mModel.UpdateDto();
					PPet pPet = mModel.GetPPet(mPetStatusEntity.pPet.id);
					mPetStatusEntity.SetPPet(pPet);
					mChangeCharaEntity.UpdatePetStatus();

					CommonPopupEntity popupEntity = CreatePopUp(1, gameObject);
					popupEntity.SetTitleLabel(Define.POPUP_MES_CHARA_PET_TITLE);
					string err_mes = Define.POPUP_MES_CHARA_PET_DETAIL_SET;
					popupEntity.SetDetailLabel(err_mes);
					popupEntity.yesButton.onClickListener += delegate(GameObject obj) {
						SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
						popupEntity.Hide();
					};
					popupEntity.Show();
				} else {
					ShowErrorPopUp(gameObject, apiObj.dto.errorCode);
				}
			} else if (status == "TIMEOUT" || status == "FAILED") {
				string err_mes = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;
				CommonPopupEntity entity = CreatePopUp(1, gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, err_mes, "str_retry");
				entity.yesButton.onClickListener += delegate(GameObject obj) {
					SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
					entity.Hide();
					RequestApi();
				};
				entity.Show();
			} else {
				ShowErrorPopUp(gameObject, 900001);
			}
			Destroy(apiObj.gameObject);
		};
		apiObj.Request(mPetStatusEntity.pPet.id);
	}
}
