/*
 * Drives the first detail screen for one unit, whose id arrives as the scene parameter. Start
 * refreshes UnitModel, wires the buttons, hands the unit to the CharaDetail1Entity panel and then
 * sets button states, and that order matters because the state check reads the panel's unit. Most
 * buttons play a sound and move to another UNIT scene variant with the same id. The leader button
 * instead sends a request through a CharaLeaderApi object created under this object. The spine
 * display flag is kept in DataManager, so the choice is shared with the second detail screen and
 * survives scene changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UnitDetail1Action : RootAction
{
		private UnitModel mModel;

		public UIButton mBackButton;
		public UIButton mEquipButton;
		public UIButton mDetail1Button;
		public UIButton mDetail2Button;

		public UIButton mStrongButton;
		public UIButton mEvolButton;
		public UIButton mLeaderButton;
		public UIButton mSpineVisibleChangeButton;

		public GameObject mCharaDetail1Panel;
		private CharaDetail1Entity mCharaDetail1Entity;

		/// <summary>
		/// Unit id parsed from the scene parameter; it is passed as text to every scene opened from
		/// here and to the leader request.
		/// </summary>
		private ulong tCharaId;

    // Use this for initialization
    void Start ()
    {
				// Calls PlayMypageBGM by name after 0.1 seconds through Unity's Invoke rather than
				// at once.
				Invoke("PlayMypageBGM", 0.1f);
				// UInt64.Parse throws when the parameter is null, not a number or larger than a
				// ulong, so this scene must be opened with a numeric id.
				tCharaId = UInt64.Parse(SceneManager.Instance.GetParam());
				mModel = GetComponent<UnitModel>();
				// The model is refreshed before any unit lookup so the panel shows current data.
				mModel.UpdateDto();

				InitButton();
				InitEntity();
				// InitEntity must run before this line, or the entity field is still null here.
				mCharaDetail1Entity.SetPChara(mModel.GetSearchUnitPChara(tCharaId));
				mCharaDetail1Entity.SetSpineVisible(DataManager.Instance.mSpineDetailVisible);

				// Runs after the panel has been given its unit, since it reads pChara from the
				// panel.
				SetButtonEnable();

    }
	
    void Update()
    {
				// The escape or back input acts exactly like the back button and stops further
				// work this frame.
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
				mEquipButton.onClickListener += delegate(GameObject obj) {
						OnClickEquipButton(obj);
				};
				mDetail1Button.onClickListener += delegate(GameObject obj) {
						OnClickDetail1Button(obj);
				};
				mDetail2Button.onClickListener += delegate(GameObject obj) {
						OnClickDetail2Button(obj);
				};
				mStrongButton.onClickListener += delegate(GameObject obj) {
						OnClickStrongButton(obj);
				};
				mEvolButton.onClickListener += delegate(GameObject obj) {
						OnClickEvolButton(obj);
				};
				mLeaderButton.onClickListener += delegate(GameObject obj) {
						OnClickLeaderButton(obj);
				};
				mSpineVisibleChangeButton.onClickListener += delegate(GameObject obj) {
						OnClickVisibleButton(obj);
				};

		}

		private void InitEntity()
		{
				mCharaDetail1Entity = mCharaDetail1Panel.GetComponent<CharaDetail1Entity>();
		}

		private void SetButtonEnable()
		{
				// This is the detail 1 screen, so its own tab is disabled; evolution is also
				// disabled when the unit's isEvol flag is false.
				mDetail1Button.isEnabled = false;
				if(!mCharaDetail1Entity.pChara.isEvol)
				{
						mEvolButton.isEnabled = false;
				}
		}

		/// <summary>
		/// 戻るボタンを押した時
		/// </summary>
		/// <param name="obj">Object.</param>
		private void OnClickBackButton(GameObject obj)
		{
				SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
				SceneManager.Instance.PrevScene();
		}

		/// <summary>
		/// 装備ボタンを押した時
		/// </summary>
		/// <param name="obj">Object.</param>
		private void OnClickEquipButton(GameObject obj)
		{
				SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
				// The slot number and the id of the accessory now in it are handed to
				// UnitEquipAction through DataManager, which reads both in its Start.
				DataManager.Instance.mEquipNumber = 1;
				List<PAccessories> list = mModel.GetEquipAccessories(tCharaId);
				// Only the first equipped accessory counts: for equipped ids 42 and 57 the before
				// id is 42, and an empty list gives 0, which hides the release button on the equip
				// screen.
				if(list.Count >= 1)
				{
						DataManager.Instance.mEquipBeforeId = list[0].id;
				}
				else
				{
						DataManager.Instance.mEquipBeforeId = 0;
				}

				SceneManager.Instance.GoToScene(Define.SCENE_UNIT, "equip", tCharaId.ToString());
		}

		/// <summary>
		/// 詳細1ボタンを押した時
		/// </summary>
		/// <param name="obj">Object.</param>
		private void OnClickDetail1Button(GameObject obj)
		{
				// Already on detail 1, so only the sound plays and nothing changes.
				SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		}

		/// <summary>
		/// 詳細2ボタンを押した時
		/// </summary>
		/// <param name="obj">Object.</param>
		private void OnClickDetail2Button(GameObject obj)
		{
				SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
				SceneManager.Instance.GoToScene(Define.SCENE_UNIT, "detail2", tCharaId.ToString());
		}

		/// <summary>
		/// 効力トレボタンを押した時
		/// </summary>
		/// <param name="obj">Object.</param>
		private void OnClickStrongButton(GameObject obj)
		{
				SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
				DataManager.Instance.mIsPowerUp = true;
				// The fade lasts 0.3 seconds and the scene change waits 0.5, so the fade finishes
				// before the list scene loads; mIsPowerUp stays in DataManager for that scene.
				SceneManager.Instance.fadeOutDirection.FadeIn(0.3f, true);
				SceneManager.Instance.GoToSceneWait(0.5f, Define.SCENE_UNIT, "list", tCharaId.ToString());
		}

		/// <summary>
		/// 進化ボタンを押した時
		/// </summary>
		/// <param name="obj">Object.</param>
		private void OnClickEvolButton(GameObject obj)
		{
				SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
				// When CheckCharaMax is true a popup is shown and mIsEvol is left untouched, so no
				// scene change happens.
				if(CheckCharaMax())
				{
						ShowCharaMaxPopUp();
						return;
				}
				DataManager.Instance.mIsEvol = true;
				SceneManager.Instance.fadeOutDirection.FadeIn(0.3f, true);
				SceneManager.Instance.GoToSceneWait(0.5f, Define.SCENE_UNIT, "list", tCharaId.ToString());
		}

		/// <summary>
		/// リーダー化ボタンを押した時(Api)
		/// </summary>
		/// <param name="obj">Object.</param>
		private void OnClickLeaderButton(GameObject obj)
		{
				SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
				TimeUtil.UpdateApiTimeStamp();
				RequestApi();
		}

		/// <summary>
		/// リーダー化Api呼び出し
		/// </summary>
		private void RequestApi()
		{
				// A new API object is created under this screen for each attempt and destroyed at
				// the end of its own listener.
				GameObject obj = CreateGameObject("Prefabs/Api/CharaLeaderApi", gameObject);
				CharaLeaderApi apiObj = obj.GetComponent<CharaLeaderApi>();

				// OK with error code 0 is success, OK with any other code shows that code, TIMEOUT
				// or FAILED offers a retry, and any other status shows the fixed code 900001.
				apiObj.endRequestListener += delegate(string status) {
						//Statusコードでどのようにエラーが発生したかはここで処理する
						if( status == "OK" )
						{
								//Api通信完了時にエラーがないかどうかはここで処理する
								if( apiObj.dto.errorCode == 0 )
								{
										// Looked up before UpdateDto, so the name sent with the
										// analytics event comes from the model as it stood before
										// the refresh.
										PChara targetPChara = mModel.GetSearchUnitPChara(tCharaId);
										MChara targetMChara = mModel.GetMChara(targetPChara.m_chara_id);
										GetZENNEMEX.GetGAna.SendAnalysisAppEvent ("CHARA", targetMChara.name, "Leader", 0);

										//エラーがなかったら処理を記載
										mModel.UpdateDto();

										CommonPopupEntity entity = CreatePopUp(1, gameObject);
										entity.SetTitleLabel(Define.POPUP_MES_CHARA_LEADER_TITLE);
										string detailString = Define.POPUP_MES_CHARA_LEADER_DETAIL;
										entity.SetDetailLabel(detailString);
										entity.yesButton.onClickListener += delegate(GameObject obj2) {
												SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
												entity.Hide();
										};
										entity.Show();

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
								// Retry calls RequestApi again, which builds a fresh API object,
								// since the current one is destroyed when this listener returns.
								RequestApi();
						};
						entity.Show();
				}
				//そのた
				else
				{
						ShowErrorPopUp(gameObject, 900001);
				}
				// Runs after every branch, so each API object handles exactly one response.
				Destroy(apiObj.gameObject);
						};

				// The listener is attached before the request is sent so the response always has a
				// handler.
				apiObj.Request(tCharaId);
		}

		/// <summary>
		/// スパインのオンオフ切り替え
		/// </summary>
		/// <param name="obj">Object.</param>
		private void OnClickVisibleButton(GameObject obj)
		{
				// Flipping the shared flag lets Start on either detail screen pick up the setting;
				// turning it on plays the enter sound and turning it off the cancel sound.
				DataManager.Instance.mSpineDetailVisible = !DataManager.Instance.mSpineDetailVisible;
				if(DataManager.Instance.mSpineDetailVisible)
				{
						SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
				}
				else
				{
						SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
				}
				mCharaDetail1Entity.SetSpineVisible(DataManager.Instance.mSpineDetailVisible);

		}



}
