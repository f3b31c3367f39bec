/*
 * Runs the character list screen. On Start it loads the unit data, wires the buttons, picks the
 * character to show from the scene parameter, and fills the status and equipment panels for that
 * character. Tapping an icon in the scrolling list switches the selected character and refreshes
 * its equipment slots. Power-up and evolution open child panels whose completion callbacks reload
 * the data, refresh the panels and start a result animation; while that animation runs,
 * isDirection makes the button handlers and icon taps return early. Other buttons change scene,
 * passing values through DataManager, or call the leader API with a retry popup.
 */
using UnityEngine;
using ModelInfo;
using System.Collections.Generic;

public class UnitListAction : RootAction 
{
	/// <summary>
	/// Taken with GetComponent in Start, so a UnitModel must sit on the same GameObject as this
	/// action.
	/// </summary>
	private UnitModel mModel;

	public UIButton mBackButton;

	//各キャラの能力画面へのボタン
	public UIButton mPowerUpButton;
	public UIButton mEvolutionButton;
	public UIButton mPartyEditButton;
	public UIButton mSaleButton;
	public UIButton mListButton;
	public UIButton mPetButton;
	public UIButton mLeaderButton;
	public UIButton mDetailButton;

	//装備ボタン
	public UIButton mEquip1Button;
	public UIButton mEquip2Button;
	public UIButton mEquip3Button;

	//スライドパネル
	public GameObject mChangeCharaPanel;
	/// <summary>
	/// Set by InitEntity from the panel objects; it stays null until Start has run InitEntity.
	/// </summary>
	private ChangeCharaEntity mChangeCharaEntity;

	//アイコン切り替えでデータが変わるパネル
	public GameObject mCharaStatusPanel;
	private CharaStatusEntity mCharaStatusEntity;

	//アイコン切り替えでデータが変わるパネル
	public GameObject mEquipPanel;
	private EquipEntity mEquipEntity;

	private List<EquipAccessoriesButton> mEquipEntityList = new List<EquipAccessoriesButton>();

	public GameObject mPopupEntity;

	/// <summary>
	/// Stays true until the first SetIconEvents call that asks for a fade-out, so the fade and the
	/// ShowComic hook happen once per screen.
	/// </summary>
	private bool isInit = true;
	/// <summary>
	/// 強化直後かどうか
	/// </summary>
	private bool isPowerUp = false;

	/// <summary>
	/// 進化直後かどうか
	/// </summary>
	private bool isEvol = false;

	/// <summary>
	/// Set to true when a level-up or evolution animation is created, and reset by that animation's
	/// endlistener.
	/// </summary>
	private bool isDirection = false;

	/// <summary>
	/// Character as it was before the power-up, captured on click so the level-up animation can
	/// compare it with the updated character.
	/// </summary>
	private PChara beforePChara;

	// Use this for initialization
	void Start () 
	{
		// Invoke looks up PlayMypageBGM by name and runs it after 0.1 seconds, so renaming that
		// method stops the music without a compile error.
		Invoke("PlayMypageBGM",0.1f);
		//ga
		GetZENNEMEX.GetGAna.SendAnalysisAppView("CHARACTER");

		mModel = this.GetComponent<UnitModel>();
		// The data is refreshed before any character lookup so that results from the previous
		// scene are included.
		mModel.UpdateDto();

		//ボタンの初期化処理
		InitButton();

		//カード周りの初期化
		InitEntity();

		PChara firstUnit = null;

        // The scene parameter is parsed as a character id, such as "1024" to 1024; a null, empty
        // or non-numeric value throws, the exception is swallowed, and firstUnit stays null.
        try
        {
            //ScenePramから所持キャラを検索
            firstUnit = mModel.GetUnitPChara(ulong.Parse(SceneManager.Instance.GetParam()));
        }
        catch
        { }

		//なければ最初のやつを表示(スケジュール通知からくると、なぜかnullがくる・・・)
        if (firstUnit == null)
        {
            // Falls back to the first owned character; this indexing throws if the list is empty.
            firstUnit = mModel.GetUnitPCharaList()[0];
        }
        else
        {
            //キャラデータから来ている場合のみ
            if (DataManager.Instance.mIsPowerUp)
            {
                // The DataManager flags are cleared as they are read, so the panel opens
                // automatically only once.
                isPowerUp = true;
                DataManager.Instance.mIsPowerUp = false;
            }
            else if (DataManager.Instance.mIsEvol)
            {
                isEvol = true;
                DataManager.Instance.mIsEvol = false;
            }
        }

		//ListView生成時に呼び出してほしいメソッドをセット
		mChangeCharaEntity.InitListener = SetIconEvents;

		// This must come before UpdateEquipData, which reads max_accessories from the character
		// the status entity holds.
		mCharaStatusEntity.SetPChara(firstUnit);

		//リスト画面側に最初に選択したキャラを表示する
		mChangeCharaEntity.InitStatus(mCharaStatusEntity);

		//リストから戻った場合は装備タブを選択状態にする
		DataManager.Instance.mEquipNumber = 0;

		//スロットの更新処理
		UpdateEquipData (firstUnit.id);

		// isPowerUp stays true here, so OnClickPowerUpButton skips its enter sound and clears the
		// flag itself.
		if (isPowerUp)
		{
			//強化直後
			OnClickPowerUpButton(mPowerUpButton.gameObject);
		}
		else if (isEvol)
		{
			//進化直後
			OnClickEvolutionButton(mEvolutionButton.gameObject);
			// Cleared here as well because the evolution handler can return before it reaches its
			// own reset, for example when the character box is full.
			isEvol = false;
		}
	}

	/// <summary>
	/// Used as the list view's InitListener and called again after an evolution. Icons that already
	/// have a click event are skipped, so repeated calls never stack duplicate handlers.
	/// </summary>
	private void SetIconEvents(bool is_fadeout)
	{
		for(int i = 0; i < mChangeCharaEntity.allIconEntityList.Count ; i++)
		{
			CharaIconEntity entity = mChangeCharaEntity.allIconEntityList[i];

			if(entity.button.IsButtonEvent())
			{
				continue;
			}

			// entity is declared inside the loop, so each closure keeps its own icon. The tap
			// handler sets the status panel before UpdateEquipData because that method reads the
			// slot count from it.
			entity.button.onClickListener += (obj) =>
			{
				if(isDirection)
				{
					return;
				}
                SoundManager.Instance.PlaySE(SoundDefine.SE_CHARA_SELECT);
				mCharaStatusEntity.SetPChara(entity.pChara);
				mChangeCharaEntity.SelectIcon(entity);
				UpdateEquipData (entity.pChara.id);
			};
		}

		// After an evolution the call passes false, so the fade-out never replays.
		if(isInit == true && is_fadeout == true)
		{
			SceneManager.Instance.fadeOutDirection.FadeOut(0.5f);
			SceneManager.Instance.fadeOutDirection.OnCompleteListener = ShowComic;

			this.isInit = false;
		}
	}

	/// <summary>
	/// Comic 12 is marked with status 1 before its popup opens, so it appears only once. The first
	/// entry of the pending list is shown as well, so two popups can open.
	/// </summary>
	private void ShowComic()
	{
		if(ComicUtil.GetComicStatus(12) == 0)
		{
			ComicUtil.SetComicStatus(12, 1);

			GetRewardPopUpEntity  popupRewardEntity = CreateRewardPopup();
			popupRewardEntity.InitComic(12);
		}

		List<int> comicList = ComicUtil.GetComicPopupNumList();

		if(comicList.Count > 0)
		{
			GetRewardPopUpEntity popupRewardEntity = CreateRewardPopup();
			popupRewardEntity.InitComic(comicList[0]);
		}
	}

	void Update()
	{
		//エスケープ
		if (CheckInputEscape())
		{
			// The escape key goes through the back handler, so it is ignored while an animation
			// plays.
			OnClickBackButton(mBackButton.gameObject);
		}
	}
	
	/// <summary>
	/// Each handler is added with +=, so this must run only once, as Start does.
	/// </summary>
	private void InitButton()
	{
		mBackButton.onClickListener += (obj) => {OnClickBackButton(obj);};
		mPowerUpButton.onClickListener += (obj) => {OnClickPowerUpButton(obj);};
		mEvolutionButton.onClickListener += (obj) => {OnClickEvolutionButton(obj);};
		mPartyEditButton.onClickListener += (obj) => {OnClickPartyEditButton(obj);};
		mSaleButton.onClickListener += (obj) => {OnClickSaleButton(obj);};
		mListButton.onClickListener += (obj) => {OnClickListButton(obj);};
		mPetButton.onClickListener += (obj) => {OnClickPetButton(obj);};
		mLeaderButton.onClickListener += (obj) => {OnClickLeaderButton(obj);};
		mDetailButton.onClickListener += (obj) => {OnClickDetailButton(obj);};
		mEquip1Button.onClickListener += (obj) => {OnClickEquip1Button(obj);};
		mEquip2Button.onClickListener += (obj) => {OnClickEquip2Button(obj);};
		mEquip3Button.onClickListener += (obj) => {OnClickEquip3Button(obj);};
	}

	private void InitEntity()
	{
		mChangeCharaEntity = mChangeCharaPanel.GetComponent<ChangeCharaEntity>();
		mCharaStatusEntity = mCharaStatusPanel.GetComponent<CharaStatusEntity>();
		mEquipEntity = mEquipPanel.GetComponent<EquipEntity>();
	}

	/// <summary>
	/// Accessories come from tCharaId, but the slot count comes from the character shown in the
	/// status panel. Every caller sets that panel first.
	/// </summary>
	public void UpdateEquipData(ulong tCharaId)
	{
		List<PAccessories> equipAccessories = mModel.GetEquipAccessories(tCharaId);

		mEquipEntity.SetData(equipAccessories,mCharaStatusEntity.pChara.max_accessories);
	}

	/// <summary>
	/// 戻るボタンの押下.
	/// </summary>
	/// <param name="obj">Object.</param>
	private void OnClickBackButton(GameObject obj)
	{
		if(isDirection) {
			return;
		}
		SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
		SceneManager.Instance.GoToScene(Define.SCENE_MYPAGE,"top");
	}
	
	/// <summary>
	/// 強化ボタンまわりの押下.
	/// </summary>
	/// <param name="obj">Object.</param>
	private void OnClickPowerUpButton(GameObject obj)
	{
		if(isDirection) {
			return;
		}
		
		//ポップアップ中はスルー
		if (DataManager.Instance.isPopup) {
			return;
		}

		// This is true only after the automatic reopen from Start. The flag is consumed here in
		// place of playing the enter sound.
		if(this.isPowerUp == true)
		{
			this.isPowerUp = false;
		}
		else
		{
			SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		}

		// The id is published through DataManager, and the unchanged character is kept, before the
		// panel opens.
		DataManager.Instance.mPowerUpCharaId = mCharaStatusEntity.pChara.id;
		beforePChara = mCharaStatusEntity.pChara;

		// A character at level 30 with max_level 30 gets the error popup in place of the panel.
		if (mCharaStatusEntity.pChara.level < mCharaStatusEntity.pChara.max_level)
		{
			//まだ変化できる
			GameObject strongPanel = CreateGameObject("Prefabs/UI/ja/Panel/unit/StrongPanel",gameObject);

			AddPositionZ(strongPanel.gameObject,-10f,true);

			UnitStrongAction action = strongPanel.GetComponent<UnitStrongAction>();

			// When the power-up ends, the data is reloaded, the returned id is looked up, and the
			// status, icon and slots are refreshed before the panel is destroyed. The level-up
			// animation then blocks input until its endlistener resets isDirection.
			action.mListener += ((ulong t_chara_id) => {

				//変化終了のイベントを受け取ったら、キャラデータを更新した後、リスト画面表示
				mModel.UpdateDto();

				PChara p_chara = mModel.GetSearchUnitPChara(t_chara_id);

				mCharaStatusEntity.SetPChara(p_chara);

				mChangeCharaEntity.ChangeCharaIcon(p_chara);

				UpdateEquipData (p_chara.id);

				//パネルを破棄する
				Destroy(strongPanel);
				isDirection = true;
				LvUPDirection lvUpDirection = CreateGameObject("Prefabs/Entity/Direction/LvUpDirection",gameObject).GetComponent<LvUPDirection>();
				lvUpDirection.endlistener = () =>
				{
					isDirection = false;
				};
				AddPositionZ(lvUpDirection.gameObject,-10f,true);
				lvUpDirection.Init(beforePChara,p_chara);
				SceneManager.Instance.SetFooterActive(false);
			});
		}
		else
		{
			//最大レベルの場合はエラー
			ShowSingleClosePopUp(Define.POPUP_MES_CHARA_LIST_TITLE, Define.POPUP_MES_CHARA_STRONG_ERROR_110004);
		}
	}

	/// <summary>
	/// 進化ボタンの押下.
	/// </summary>
	/// <param name="obj">Object.</param>
	private void OnClickEvolutionButton(GameObject obj)
	{
		if(isDirection) {
			return;
		}

		//ポップアップ中はスルー
		if (DataManager.Instance.isPopup) {
			return;
		}

		// When the character box is full, the popup is shown and the function returns without
		// clearing isEvol.
		if (CheckCharaMax())
		{
			//キャラMAX中
			SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
			ShowCharaMaxPopUp();
			return;
		}

		if(this.isEvol == true)
		{
			this.isEvol = false;
		}
		else
		{
			SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		}

		//進化演出
		GameObject evolPanel = mModel.GetEvolParts(mCharaStatusEntity.pChara);

		AddPositionZ(evolPanel.gameObject,-10f,true);
		
		if (mCharaStatusEntity.pChara.isEvol == true)
		{
			// The pre-evolution id is saved in PlayerPrefs so the completion callback can check
			// afterwards whether that character still exists.
			PlayerPrefsUtil.SaveUlong(Define.PREFS_KEY_EVOL_CHARA_ID,mCharaStatusEntity.pChara.id);

			UnitEvolAction evol = evolPanel.GetComponent<UnitEvolAction>();
			
			// The evolved character is found by its master id reward.item_id. SetIconEvents(false)
			// then wires any new icons without repeating the fade.
			evol.mListener += ((GetReward reward) => {
				
				//変化終了のイベントを受け取ったら、キャラデータを更新した後、リスト画面表示
				mModel.UpdateDto();
				
				PChara pChara = mModel.GetSearchUnitPCharaForMChara(reward.item_id);
				
				mCharaStatusEntity.SetPChara(pChara);

				mChangeCharaEntity.ChangeCharaIcon(pChara);

				UpdateEquipData (pChara.id);

				SetIconEvents (false);

				//進化したキャラを素材にした場合アイコンを消す
				ulong beforeId = PlayerPrefsUtil.LoadUlong(Define.PREFS_KEY_EVOL_CHARA_ID);
				// A null result means the old character was used up as material, so its icon must
				// leave both the entity list and the grid.
				TChara tChara = DataManager.Instance.GetTChara(beforeId);

				//素材として使われている
				if(tChara == null)
				{
					//DTOから消えているので、スクロールのアイコンを消す
					foreach(Transform trans in mChangeCharaEntity.grid.GetChildList())
					{
						CharaIconEntity icon = trans.GetComponent<CharaIconEntity>();

						if(icon.pChara.id == beforeId)
						{
							//アイコン削除対象
							mChangeCharaEntity.allIconEntityList.Remove(icon);
							
							// DestroyImmediate removes the child at once, so the Reposition call
							// below lays out the grid without it.
							DestroyImmediate(trans.gameObject);
							break;
						}
					}

					mChangeCharaEntity.grid.Reposition();
				}
				else
				{
					//古いID情報から最新に更新するためインスタンスを作る
					PChara destPChara = new PChara(tChara);

					//アイコン切り替え
					mChangeCharaEntity.ChangeCharaIcon(destPChara);
				}

				//進化した対象のキャラクターを対象にして詳細を見せる
				CharaIconEntity entity = mChangeCharaEntity.allIconEntityList.Find(x => x.pChara.id == pChara.id);
				mChangeCharaEntity.SelectIcon(entity);

				mChangeCharaEntity.scrollView.GetComponent<UIScrollView>().ResetPosition();
				
				//パネルを破棄する
				Destroy(evolPanel);
				isDirection = true;
				EvolDirection evolDirection = CreateGameObject("Prefabs/Entity/Direction/EvolDirection",gameObject).GetComponent<EvolDirection>();
				AddPositionZ(evolDirection.gameObject,-10f,true);
				evolDirection.endlistener = () =>
				{
					isDirection = false;
				};
				evolDirection.Init(pChara,reward);
				SceneManager.Instance.SetFooterActive(false);
			});
		}
	}

	/// <summary>
	/// パーティ編集ボタンの押下.
	/// </summary>
	/// <param name="obj">Object.</param>
	private void OnClickPartyEditButton(GameObject obj)
	{
		if(isDirection) {
			return;
		}
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		// The party, sell, pet and detail buttons only play a sound and change scene. Detail
		// passes the character id as the scene parameter.
		SceneManager.Instance.GoToScene(Define.SCENE_UNIT,"party");
	}

	/// <summary>
	/// 下級召喚ボタンの押下.
	/// </summary>
	/// <param name="obj">Object.</param>
	private void OnClickSaleButton(GameObject obj)
	{
		if(isDirection) {
			return;
		}
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		//下級召喚画面への遷移
		SceneManager.Instance.GoToScene(Define.SCENE_UNIT,"sell");
	}

	private void OnClickListButton(GameObject obj)
	{
		if(isDirection) {
			return;
		}
		// Only a sound plays; this button does not change scene.
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
	}
	
	private void OnClickPetButton(GameObject obj)
	{
		if(isDirection) {
			return;
		}
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		SceneManager.Instance.GoToScene(Define.SCENE_UNIT,"pet");
	}

	private void OnClickLeaderButton(GameObject obj)
	{
		if(isDirection) {
			return;
		}
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		// The API timestamp is updated before each leader request.
		TimeUtil.UpdateApiTimeStamp();
		RequestApi();
	}

	/// <summary>
	/// A new API object is created on each call. "OK" with error code 0 reloads the data and shows
	/// a confirmation popup. A nonzero code shows that error. TIMEOUT or FAILED offers a retry that
	/// calls this method again, and any other status shows error 900001.
	/// </summary>
	private void RequestApi()
	{
		CharaLeaderApi apiObj = CreateGameObject("Prefabs/Api/CharaLeaderApi",gameObject).GetComponent<CharaLeaderApi>();
		apiObj.endRequestListener += (string status) =>
		{
			if(status == "OK")
			{
				if(apiObj.dto.errorCode == 0)
				{
					// The master character is looked up only to get its name for the analytics
					// event.
					MChara mChara = DataManager.Instance.GetMChara(mCharaStatusEntity.pChara.m_chara_id);
					GetZENNEMEX.GetGAna.SendAnalysisAppEvent("CHARA",mChara.name ,"Leader", 0);

					//レスポンス成功
					mModel.UpdateDto();

					//リーダー割当完了ポップアップ表示
					CommonPopupEntity popupEntity = CreatePopUp(1,gameObject);

					popupEntity.SetTitleLabel(Define.POPUP_MES_CHARA_LEADER_TITLE);

					//リーダー割当後
					string str = Define.POPUP_MES_CHARA_LEADER_DETAIL;
					popupEntity.SetDetailLabel(str);

					popupEntity.yesButton.onClickListener += (obj2) => 
					{
						SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
						popupEntity.Hide();
					};

					popupEntity.Show();
				}
				else
				{
					//エラーステータスが返ってきた場合
					ShowErrorPopUp(gameObject, apiObj.dto.errorCode);
				}
			}
			else if(status == "TIMEOUT" || status == "FAILED")
			{
				string str = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;
				CommonPopupEntity entity = CreatePopUp(1,gameObject,Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE,str,"str_retry","");
				entity.yesButton.onClickListener += (obj) => 
				{
					SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
					entity.Hide();
					RequestApi();
				};
				entity.Show();
			}
			else
			{
				//エラーステータスが返ってきた場合
				ShowErrorPopUp(gameObject,900001);
			}
			
			// The API object is destroyed after every branch; a retry works with a new one.
			Destroy (apiObj.gameObject);
		};
		
		// The id of the character shown in the status panel is read when the request is sent, so a
		// retry uses the current selection.
		apiObj.Request(mCharaStatusEntity.pChara.id);
	}

	private void OnClickDetailButton(GameObject obj)
	{
		if(isDirection) {
			return;
		}
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		SceneManager.Instance.GoToScene(Define.SCENE_UNIT,"detail1",mCharaStatusEntity.pChara.id.ToString());
	}

	private void OnClickEquip1Button(GameObject obj)
	{
		if(isDirection) {
			return;
		}
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);

		//スロットのナンバー（装備リストに渡す）
		DataManager.Instance.mEquipNumber = 1;

		if(mEquipEntity.mEquipButtonList[0].pAccessories != null)
		{
			DataManager.Instance.mEquipBeforeId = mEquipEntity.mEquipButtonList[0].pAccessories.id;
		}
		else
		{
			// 0 tells the equip scene that the slot is empty.
			DataManager.Instance.mEquipBeforeId = 0;
		}

		SceneManager.Instance.GoToScene(Define.SCENE_UNIT,"equip",mCharaStatusEntity.pChara.id.ToString());
	}

	private void OnClickEquip2Button(GameObject obj)
	{
		if(isDirection) {
			return;
		}
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);

		//スロットのナンバー（装備リストに渡す）
		DataManager.Instance.mEquipNumber = 2;

		if(mEquipEntity.mEquipButtonList[1].pAccessories != null)
		{
			DataManager.Instance.mEquipBeforeId = mEquipEntity.mEquipButtonList[1].pAccessories.id;
		}
		else
		{
			DataManager.Instance.mEquipBeforeId = 0;
		}

		SceneManager.Instance.GoToScene(Define.SCENE_UNIT,"equip",mCharaStatusEntity.pChara.id.ToString());
	}

	private void OnClickEquip3Button(GameObject obj)
	{
		if(isDirection) {
			return;
		}
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);

		//スロットのナンバー（装備リストに渡す）
		DataManager.Instance.mEquipNumber = 3;

		if(mEquipEntity.mEquipButtonList[2].pAccessories != null)
		{
			DataManager.Instance.mEquipBeforeId = mEquipEntity.mEquipButtonList[2].pAccessories.id;
		}
		else
		{
			DataManager.Instance.mEquipBeforeId = 0;
		}

		SceneManager.Instance.GoToScene(Define.SCENE_UNIT,"equip",mCharaStatusEntity.pChara.id.ToString());
	}
}
