/*
 * Lets the player pick an accessory for one unit and either equip it or remove the current one
 * through server requests. The slot and the id of the accessory already in it come from
 * DataManager, filled by the detail screens before they open this scene. Start refreshes the
 * model, fills the status and equipment panels, and attaches a handler to every accessory icon;
 * picking an icon stores it, reveals the OK button and previews the stat change. OK may ask for
 * confirmation when the accessory belongs to another unit, then runs the equip coroutine; release
 * runs the removal coroutine, and both return to the list scene on success.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnitEquipAction : RootAction
{
		private UnitModel mModel;

		public UIButton mBackButton;
		public UIButton mOkButton;
		public UIButton mReleaseButton;
		public UIButton mLeaderButton;
		public UIButton mDetailButton;
		/// <summary>
		/// Grayed together with the detail button because the button is drawn as a sprite.
		/// </summary>
		public UISprite mDetailText; //Spriteのボタンだが色変更するのでここで一緒に色変えるためのテキスト//

		public GameObject mChangeAccessoriesPanel;
		private ChangeAccessoriesEntity mChangeAccessoriesEntity;

		public GameObject mCharaStatusPanel;
		private CharaStatusEntity mCharaStatusEntity;

		public GameObject mEquipPanel;
		private EquipEntity mEquipEntity;

		/// <summary>
		/// Slot number copied from DataManager.mEquipNumber in Start.
		/// </summary>
		private int mSelectButtonNumber; //編集場所//
		/// <summary>
		/// Id of the accessory now in the slot, 0 when the slot is empty; it is sent with both the
		/// equip and the removal request.
		/// </summary>
		private ulong mSelectBeforeId; //はずすID//
		/// <summary>
		/// Stays null until an icon is tapped, which is also when the OK button first appears.
		/// </summary>
		private PAccessories mSelectAcce;

		public GameObject mPopupEntity;

		private ulong tCharaId;

    // Use this for initialization
    void Start ()
    {
				Invoke("PlayMypageBGM", 0.1f);
				mModel = GetComponent<UnitModel>();
				mModel.UpdateDto();

				// Throws if the scene parameter is null, not numeric or too large for a ulong.
				tCharaId  = UInt64.Parse(SceneManager.Instance.GetParam());
				PChara pc = mModel.GetUnitPChara(tCharaId);


				mSelectButtonNumber = DataManager.Instance.mEquipNumber;
				mSelectBeforeId = DataManager.Instance.mEquipBeforeId;

				InitButton();
				InitEntity();

				// The unit must be set on the status panel before UpdateEquipData, which reads
				// max_accessories from that panel's pChara.
				mCharaStatusEntity.SetPChara(pc);
				UpdateEquipData(pc.id);
				mChangeAccessoriesEntity.InitEquip(mEquipEntity, pc);

				// OK stays hidden until an icon is chosen, so OnClickOkButton always has
				// mSelectAcce set.
				mOkButton.gameObject.SetActive(false);
				// The release button is optional; when present it is shown only if something is
				// equipped, so a before id of 0 hides it.
				if(mReleaseButton != null)
				{
						if(mSelectBeforeId == 0)
						{
								mReleaseButton.gameObject.SetActive(false);
						}
						else
						{
								mReleaseButton.gameObject.SetActive(true);
						}
				}

				for (int i = 0; i < mChangeAccessoriesEntity.allIconEntityList.Count; i++)
				{
						// Declared inside the loop body, so each delegate captures its own icon
						// rather than the last one.
						AccessoriesIconButton iconEntity = mChangeAccessoriesEntity.allIconEntityList[i];
						iconEntity.button.onClickListener += delegate(GameObject obj) {
								//装備可能に関わらずすべての切り替えボタンを押した時//アイコンの装備選択をして装備ボタンを触れるようにする//
								SoundManager.Instance.PlaySE(SoundDefine.SE_UNIT_TAP);
								// Clearing every icon first keeps a single selection; the preview
								// then compares the currently equipped id with the tapped one.
								mChangeAccessoriesEntity.AllUnselectIcon();
								iconEntity.UpdateSelect(true);
								mSelectAcce = iconEntity.mPAccessories;
								mOkButton.gameObject.SetActive(true);
								mCharaStatusEntity.SetEquipAcceData(mSelectBeforeId, iconEntity.mPAccessories.id);
						};
				}
    }
    void Update()
    {
   			if(CheckInputEscape())
				{
						OnClickBackButton(mBackButton.gameObject);
						return;
				}

    }

		/// <summary>
		/// 初期化
		/// </summary>
		private void InitButton()
		{
				mBackButton.onClickListener += delegate(GameObject obj) {
						OnClickBackButton(obj);
				};
				mOkButton.onClickListener += delegate(GameObject obj) {
						OnClickOkButton(obj);
				};
				if(mReleaseButton != null)
				{
						mReleaseButton.onClickListener += delegate(GameObject obj) {
								OnClickReleaseButton(obj);
						};
				}
				// Leader and detail actions are unavailable on this screen, so both buttons are
				// disabled from the start.
				mLeaderButton.isEnabled = false;
				mDetailButton.isEnabled = false;
				if(mDetailText != null)
				{
						mDetailText.color = Color.gray;
				}
		}

		private void InitEntity()
		{
				mChangeAccessoriesEntity = mChangeAccessoriesPanel.GetComponent<ChangeAccessoriesEntity>();
				mCharaStatusEntity = mCharaStatusPanel.GetComponent<CharaStatusEntity>();
				mEquipEntity = mEquipPanel.GetComponent<EquipEntity>();
		}

		/// <summary>
		/// データ更新
		/// </summary>
		public void UpdateEquipData(ulong tCharaId)
		{
				List<PAccessories> pList = mModel.GetEquipAccessories(tCharaId);
				// The equipped list is shown against the unit's max_accessories, which sizes the
				// slots the panel displays.
				mEquipEntity.SetData(pList, mCharaStatusEntity.pChara.max_accessories);
		}

		/// <summary>
		/// 戻るボタンを押した時
		/// </summary>
		/// <param name="obj">Object.</param>
		private void OnClickBackButton(GameObject obj)
		{
				SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
				// Back goes to the list scene with the unit id instead of returning to the
				// previous scene.
				SceneManager.Instance.GoToScene(Define.SCENE_UNIT, "list", tCharaId.ToString());
		}

		/// <summary>
		/// キャラ決定ボタンを押した時(Api)
		/// </summary>
		/// <param name="obj">Object.</param>
		private void OnClickOkButton(GameObject obj)
		{
				SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
				// Confirmation is needed only when the accessory is equipped on a different unit:
				// with the current unit 7, equipTCharaId 12 opens the popup, while 0 or 7 sends
				// the request at once.
				if(mSelectAcce.equipTCharaId != 0 && mSelectAcce.equipTCharaId != mCharaStatusEntity.pChara.id )
				{
						CommonPopupEntity entity = CreatePopUp(2, gameObject);
						entity.SetTitleLabel(Define.POPUP_MES_EQUIP_ACCE_TITLE);
						string detailString = Define.POPUP_MES_EQUIP_ACCE_DETAIL;
						string target = mModel.GetUnitPChara(mSelectAcce.equipTCharaId).name;
						// The #name# placeholder in the message is replaced with the other unit's
						// name.
						detailString = detailString.Replace("#name#", target);
						entity.SetDetailLabel(detailString);

						entity.yesButton.onClickListener += delegate(GameObject obj2) {
								SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);

								TimeUtil.UpdateApiTimeStamp();
								// The request starts before the popup hides; choosing no only
								// closes the popup.
								StartCoroutine(RequestApi());
								entity.Hide();
						};
						entity.noButton.onClickListener += delegate(GameObject obj3) {
								SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
								entity.Hide();
						};
						entity.Show();
				}
				else
				{
						TimeUtil.UpdateApiTimeStamp();
						StartCoroutine(RequestApi());
				}
		}

		private void OnClickReleaseButton(GameObject obj)
		{
				SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
				TimeUtil.UpdateApiTimeStamp();
				StartCoroutine(RequestRemoveApi());
		}

		/// <summary>
		/// Api呼び出し
		/// </summary>
		/// <returns>The api.</returns>
		private IEnumerator RequestApi()
		{
				// The request is built only after a 0.18 second pause, and a retry restarts the
				// coroutine, so it waits again.
				yield return new WaitForSeconds(0.18f);

				GameObject obj = CreateGameObject("Prefabs/Api/CharaEquipApi", gameObject);
				CharaEquipApi apiObj = obj.GetComponent<CharaEquipApi>();

				// Success refreshes the model and returns to the list; an error code shows that
				// code, TIMEOUT or FAILED offers a retry, and other statuses show code 900001.
				apiObj.endRequestListener += delegate(string status) {
						//Statusコードでどのようにエラーが発生したかはここで処理する
						if( status == "OK" )
						{
								//Api通信完了時にエラーがないかどうかはここで処理する
								if( apiObj.dto.errorCode == 0 )
								{
										//エラーがなかったら処理を記載
										mModel.UpdateDto();

										SceneManager.Instance.GoToScene(Define.SCENE_UNIT, "list", tCharaId.ToString());
								}
								else
								{
										//エラーがあったらエラーポップアップ
										ShowErrorPopUp(gameObject, apiObj.dto.errorCode);
								}
				}
				//エラーハンドリング
				else if( status == "TIMEOUT" || status == "FAILED" )
				{
						string detailString = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;

						CommonPopupEntity entity = CreatePopUp(1, gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE,
						                                       detailString, "str_retry");
						entity.yesButton.onClickListener += delegate(GameObject obj2) {
								SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
								entity.Hide();
								StartCoroutine(RequestApi());
						};
						entity.Show();
				}
				//そのた
				else
				{
						ShowErrorPopUp(gameObject, 900001);
				}
				// Every path destroys the API object, so each retry works with a new one.
				Destroy(apiObj.gameObject);
						};

				// Sends the accessory being replaced, the chosen accessory and the unit.
				apiObj.Request(mSelectBeforeId,mSelectAcce.id, tCharaId);
		}

		/// <summary>
		/// リムーブApi呼び出し
		/// </summary>
		/// <returns>The remove API.</returns>
		private IEnumerator RequestRemoveApi()
		{
				// Unlike the equip request, removal is sent without any delay.
				GameObject obj = CreateGameObject("Prefabs/Api/CharaRemoveEquipApi", gameObject);
				CharRemoveEquipApi apiObj = obj.GetComponent<CharRemoveEquipApi>();
				

				apiObj.endRequestListener += delegate(string status) {

						//Statusコードでどのようにエラーが発生したかはここで処理する//
						if( status == "OK" )
						{
								//Api通信完了時にエラーがないかどうかはここで処理する//
								if( apiObj.dto.errorCode == 0 )
								{
										//エラーがなかったら処理を記載//
										mModel.UpdateDto();
										SceneManager.Instance.GoToScene(Define.SCENE_UNIT, "list", tCharaId.ToString());
								}
								else
								{
										//エラーがあったらエラーポップアップ//
										ShowErrorPopUp(gameObject, apiObj.dto.errorCode);
								}
						}
						//エラーハンドリング//
						else if( status == "TIMEOUT" || status == "FAILED" )
						{
								string detailString = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;

								CommonPopupEntity entity = CreatePopUp(1, gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE,
								                                       detailString, "str_retry");
								entity.yesButton.onClickListener += delegate(GameObject obj2) {
										SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
										entity.Hide();
										// Retry restarts this coroutine, creating a fresh API
										// object.
										StartCoroutine(RequestRemoveApi());
								};
								entity.Show();
						}
						//そのた//
						else
						{
								ShowErrorPopUp(gameObject, 900001);
						}
						Destroy(apiObj.gameObject);
						};

				// Only the current accessory id and the unit are sent; the coroutine then yields
				// once and ends.
				apiObj.Request(mSelectBeforeId, tCharaId);
				yield return null;
		}



}
