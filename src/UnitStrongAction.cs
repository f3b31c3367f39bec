/*
 * Runs the character power-up screen: it shows the chosen character's status, lets the player step
 * a target level up or down, and sends the level difference to the server. Start reads the
 * character ID from DataManager, refreshes the UnitModel and fills both panels. Every level change
 * and every successful request re-evaluates which buttons are enabled. RequestApi creates a
 * CharaStrongApi object for each attempt, handles success, error and retry inside its listener,
 * and then destroys that object.
 */
using UnityEngine;

/// <summary>
/// ステータスアクション.
/// </summary>
public class UnitStrongAction : RootAction
{

	private UnitModel mModel;										//データ模型.

	public GameObject popupEntity;
	public UIButton mBackButton;
	public UIButton mPowerUpButton;
	public UIButton mCancelButton;
	public UIButton mLevelPlusButton;
	public UIButton mLevelMinusButton;

	public GameObject mCharaStatusPanel;							//キャラステータスパネル.
	private CharaStatusEntity mCharaStatusEntity;

	public GameObject mStrongDetailPanel;
	private StrongDetailEntity mStrongDetailEntity;


	private ulong tCharaId;											//ステータス詳細表示をするキャラクターのtcharaID.

	public StrongEndListener mListener = null;						//強化完了時のリスナー
	public delegate void StrongEndListener (ulong t_chara_id);

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		// Invoke calls the method by name after 0.1 seconds, so renaming PlayMypageBGM breaks this
		// call without a compile error.
		Invoke("PlayMypageBGM", 0.1f);

		//tCharaIdを取得
		tCharaId = DataManager.Instance.mPowerUpCharaId;

		// UpdateDto runs before any lookup so the panels are filled from the model's current data.
		mModel = GetComponent<UnitModel>();
		mModel.UpdateDto();

		// InitEntity must run before the SetPChara and SetData calls below, which use the
		// components it caches.
		InitButton();
		InitEntity();

		//リストからキャラクター詳細を取得.
		PChara pChara = mModel.GetSearchUnitPChara(tCharaId);
		mCharaStatusEntity.SetPChara(pChara);
		mStrongDetailEntity.SetData(mModel.GetTUser(), pChara, mModel.GetMCharaStatusList());

		CheckLevelButton();

	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		// Escape takes the same path as the back button, including its sound and the destruction
		// of this screen.
		if (CheckInputEscape())
		{
			OnClickBackButton(mBackButton.gameObject);
		}
	}

	/// <summary>
	/// ボタン初期化.
	/// </summary>
	void InitButton()
	{
		mBackButton.onClickListener += delegate(GameObject obj) {
			OnClickBackButton(obj);
		};

		mCancelButton.onClickListener += delegate(GameObject obj) {
			OnClickCancelButton(obj);
		};
		
		mPowerUpButton.onClickListener += delegate(GameObject obj) {
			OnClickDetailPowerUpButton(obj);
		};

		mLevelPlusButton.onClickListener += delegate(GameObject obj) {
			OnClickLevelPlusButton(obj);
		};

		mLevelMinusButton.onClickListener += delegate(GameObject obj) {
			OnClickLevelMinusButton(obj);
		};
	}

	/// <summary>
	/// パネル初期化.
	/// </summary>
	void InitEntity()
	{
		mCharaStatusEntity = mCharaStatusPanel.GetComponent<CharaStatusEntity>();
		mStrongDetailEntity = mStrongDetailPanel.GetComponent<StrongDetailEntity>();
	}
	
	/// <summary>
	/// 戻るボタンを押したとき.
	/// </summary>
	void OnClickBackButton(GameObject obj) {
		// SEを鳴らす
		SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
		//ゲームオブジェクトの削除.
		Destroy(gameObject);
	}

	/// <summary>
	/// 強化戻るボタンを押したとき.
	/// </summary>
	void OnClickCancelButton(GameObject obj) {
		// SEを鳴らす.
		SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
		//ゲームオブジェクトの削除.
		Destroy(gameObject);
	}

	/// <summary>
	/// レベル+ボタンをおしたとき.
	/// </summary>
	void OnClickLevelPlusButton(GameObject obj) {
		// SEを鳴らす
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		//レベル変更.
		mStrongDetailEntity.SetLevelUp();
		//レベル変更したときボタンの管理.
		CheckLevelButton();
	}

	/// <summary>
	/// レベル-ボタンをしたとき.
	/// </summary>
	void OnClickLevelMinusButton(GameObject obj) {
		// SEを鳴らす
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		//レベル変更.
		mStrongDetailEntity.SetLevelDown();
		//レベル変更したときボタンの管理.
		CheckLevelButton();
	}

	/// <summary>
	/// キャラ強化のボタンを押したとき.
	/// </summary>
	void OnClickDetailPowerUpButton(GameObject btnObj) {
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);

		// タイムスタンプを更新.
		TimeUtil.UpdateApiTimeStamp();

		RequestApi();

	}

	/// <summary>
	/// API通信.
	/// </summary>
	void RequestApi()
	{
		//通信クラス用のゲームオブジェクトを生成
		GameObject apiObject = CreateGameObject("Prefabs/Api/CharaStrongApi", gameObject);
		CharaStrongApi apiObj = apiObject.GetComponent<CharaStrongApi>();

		//APIを要求したクラスにリスナーを登録する。APIの通信が終了した時のifの内容を定義
		apiObj.endRequestListener += delegate(string status)
		{
			// A reply carrying a server error code goes to the error popup; only an error-free
			// reply refreshes the screen.
			if (status == "OK")
			{
				if (apiObj.dto.errorCode == Define.API_ERROR_CODE_NONE)
				{

					// This lookup happens before UpdateDto, so the analytics event uses the
					// pre-refresh record together with the level chosen on the panel.
					PChara pChara = mModel.GetSearchUnitPChara(tCharaId);
					MChara mChara = mModel.GetMChara(pChara.m_chara_id);
										
					// 解析用にキャラ強化を送信
					GetZENNEMEX.GetGAna.SendAnalysisAppEvent("CHARA",mChara.name, "LevelUp", mStrongDetailEntity.Level);

					//通信に成功したとき

					// APIから取得したユーザ情報、キャラクター一覧を設定する
					mModel.UpdateDto();

					//リストからキャラクター詳細を取得.
					PChara currentPChara = mModel.GetSearchUnitPChara(tCharaId);
					// Both panels are reloaded from the refreshed record, so the current level and
					// the button checks reflect the new level.
					mCharaStatusEntity.SetPChara(currentPChara);
					mStrongDetailEntity.SetData(mModel.GetTUser(), currentPChara, mModel.GetMCharaStatusList());

					CheckLevelButton();

					// mListener is optional and receives the character's ID only after a
					// successful power-up.
					if(mListener != null)
					{
						mListener(tCharaId);
					}
					
				}
				else
				{
					ShowErrorPopUp(gameObject, apiObj.dto.errorCode);
				}
			}
			else if ( status == Define.REQUEST_STATUS_TIMEOUT ||
				status == Define.REQUEST_STATUS_FAILED)
			{
				// Timeouts and failures both get the retry popup. Retry calls RequestApi again,
				// which builds a fresh CharaStrongApi object, because the current one is destroyed
				// at the end of this listener.
				string message = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;

				CommonPopupEntity popupEntity = CreatePopUp(1, gameObject, 
				                                            Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE,
				                                            message,
				                                            "str_retry",
				                                            string.Empty);
				
				popupEntity.yesButton.onClickListener += delegate(GameObject obj) {
					SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
					popupEntity.Hide();
					
					RequestApi();
				};
				
				popupEntity.Show();
			}
			else
			{
				// Any other status string gets the generic error popup with code 900001.
				ShowErrorPopUp(gameObject, 900001);
			}
			//apiObjクラスをDestroy（消す）
			Destroy(apiObj.gameObject);
		};
		// Only the number of levels to add is sent. With the panel set to level 15 and the
		// character at level 10, the request carries 5.
		int additionalLevel = mStrongDetailEntity.Level - mCharaStatusEntity.pChara.level;
		apiObj.Request(tCharaId, additionalLevel);
	}

	/// <summary>
	/// レベルUPDOWNボタンの状態管理.
	/// </summary>
	void CheckLevelButton()
	{
		// Each button's enabled state comes from StrongDetailEntity's checks, which decide the
		// allowed level range and whether a power-up is possible.
		mLevelPlusButton.isEnabled = mStrongDetailEntity.CheckLevelUp();
		mLevelMinusButton.isEnabled = mStrongDetailEntity.CheckLevelDown();
		mPowerUpButton.isEnabled = mStrongDetailEntity.CheckStrong();
	}
}
