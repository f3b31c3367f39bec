/*
 * Shows what evolving a unit costs and yields, and runs the evolution request. The unit id comes
 * from DataManager.mPowerUpCharaId, not the scene parameter. Start follows the chain from the unit
 * to its evolution record, the target character, its rarity and the required items, and enables
 * the evolve button only when the detail panel's check passes. On success the model is refreshed
 * and the mListener callback receives the result, while back and cancel remove this screen's own
 * GameObject instead of changing scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UnitEvolAction : RootAction
{
		/// <summary>
		/// Callback type for handing the evolution result back to whoever opened this screen.
		/// </summary>
		public delegate void EvolEndListener(GetReward reward);
		private UnitModel mModel;

		public GameObject popupEntity;

		public UIButton mBackButton;
		public UIButton mEvolButton;
		public UIButton mCancelButton;

		public GameObject mCharaStatusPanel;
		private CharaStatusEntity mCharaStatusEntity;

		public GameObject mEvolDetailPanel;
		private EvolDetailEntity mEvolDetailEntity;

		private ulong tCharaId;
		public EvolEndListener mListener;

		/// <summary>
		/// Target character id copied from the evolution record in Start.
		/// </summary>
		private int evolution_id;

    // Use this for initialization
    void Start ()
    {
				Invoke("PlayMypageBGM", 0.1f);
				// Set in DataManager before this screen starts; this screen does not read the
				// scene parameter.
				tCharaId = DataManager.Instance.mPowerUpCharaId;
				mModel = GetComponent<UnitModel>();
				mModel.UpdateDto();

				InitButton();
				InitEntity();
				PChara pc = mModel.GetSearchUnitPChara(tCharaId);
				// The evolution record is keyed by the unit's master id, and its evolution_id
				// names the character the unit becomes.
				MEvolution evol = mModel.GetMEvolution(pc.m_chara_id);
				MChara mc = mModel.GetMChara(evol.evolution_id);
				evolution_id = evol.evolution_id;
				MRare mr = mModel.GetMRare(mc.m_rare_id);

				// The materials list comes from the record's recipient group field.
				List<PItem> itemList = mModel.GetPItemByMRecipientGroup(evol.m_recipient_gourp);

				mCharaStatusEntity.SetPChara(pc);
				// Awake data is read with level 0 for the evolved rarity.
				mEvolDetailEntity.SetData(pc, mc, mModel.GetMCharaAwake(mc.m_rare_id,0), mr, itemList);

				// The evolve button is usable only when the panel reports that the requirements
				// are met.
				mEvolButton.isEnabled = mEvolDetailEntity.CheckEvol();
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
				mCancelButton.onClickListener += delegate(GameObject obj) {
						OnClickBackButton(obj);
				};

				mEvolButton.onClickListener += delegate(GameObject obj) {
						OnClickEvolButton(obj);
						};
		}

		private void InitEntity()
		{
				mCharaStatusEntity = mCharaStatusPanel.GetComponent<CharaStatusEntity>();
				mEvolDetailEntity = mEvolDetailPanel.GetComponent<EvolDetailEntity>();
		}

		/// <summary>
		/// 戻るボタンを押した時
		/// </summary>
		/// <param name="obj">Object.</param>
		private void OnClickBackButton(GameObject obj)
		{
				SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
				// Destroys this screen's own object, so the screen beneath it shows again.
				Destroy(gameObject);
		}

		/// <summary>
		/// 進化ボタンを押した時(Api)
		/// </summary>
		/// <param name="obj">Object.</param>
		private void OnClickEvolButton(GameObject btnObj)
		{
				SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
				StopWatch.Start(); //ログ収集用ストップウォッチ開始（0秒スタート）

				TimeUtil.UpdateApiTimeStamp();
				RequestApi();

		}

		/// <summary>
		/// 進化Api呼び出し
		/// </summary>
		private void RequestApi()
		{
				GameObject obj = CreateGameObject("Prefabs/Api/CharaEvolApi", gameObject);
				CharaEvolApi apiObj = obj.GetComponent<CharaEvolApi>();

				// OK with code 0 is success, OK with another code shows that code, TIMEOUT or
				// FAILED offers a retry, and any other status shows code 900001.
				apiObj.endRequestListener += delegate(string status) {						//Statusコードでどのようにエラーが発生したかはここで処理する
						if( status == "OK" )
						{
								//Api通信完了時にエラーがないかどうかはここで処理する
								if( apiObj.dto.errorCode == 0 )
								{
										// Read before UpdateDto, so the analytics name is that of
										// the unit before the refresh.
										PChara targetPChara = mModel.GetSearchUnitPChara(tCharaId);
										MChara targetMChara = mModel.GetMChara(targetPChara.m_chara_id);
										GetZENNEMEX.GetGAna.SendAnalysisAppEvent ("CHARA", targetMChara.name, "Evo", 0);

										//エラーがなかったら処理を記載
										mModel.UpdateDto();

										// With no listener attached, a successful evolution only
										// refreshes the model.
										if(mListener != null)
										{
												mListener(apiObj.dto.evolResult);
										}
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
								// Retry builds a new API object, because this one is destroyed
								// right after the listener.
								RequestApi();
						};
						entity.Show();

				}
				//そのた
				else
				{
						ShowErrorPopUp(gameObject, 900001);
				}
				Destroy(apiObj.gameObject);
						};

				apiObj.Request(tCharaId);

		}
}
