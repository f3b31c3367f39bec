// =========================================================
// オンラインバトルアクション
// =========================================================

using UnityEngine;
using System.Collections;

/// <summary>
/// Drives an online two-player battle scene on Photon. It creates or joins a room named after the
/// online match id, confirms each step through server API objects, and holds both clients in a load
/// handshake before the battle starts. The per-frame battle logic is delegated to
/// OnlineBattleModel. When the battle ends, a two-sided result handshake runs before the end API
/// call and the result panel.
/// </summary>
public class OnlineBattleAction : RootAction
{
	/// <summary>
	/// The current value of state decides which branch Update and LateUpdate run, and whether RPC
	/// handlers such as SyncStatus and CheckResultStandby act or return early.
	/// </summary>
	private enum BattleState {
		INIT,
		MATCHING_START,
		MAKE_ROOM,
		JOIN_ROOM,
		ROOM_WAIT,
		CANCEL,
		LOADING,
		STANDBY,
		READY,
		BATTLE,
		PAUSE,
		SKILL_CUTIN,
		WAVE_CLEAR,
		QUEST_CLEAR,
		FAILD,
		RESULT_STANDBY,
		RESULT,
		OUT
	};
	/// <summary>
	/// Set true only after this client's OnlineStart API succeeds and BattleInit has run; during
	/// LOADING it is sent to the peer through SyncStatus so the battle begins only when both flags
	/// are true.
	/// </summary>
	private bool isLoaded = false;
	private OnlineBattleModel mModel;
	
	public UIButton spButton;
	public UIButton petButton;

	private BattleState state = BattleState.INIT;
	public GameObject onlineBattleResultEntity;
	private OnlineBattleResultEntity resultEntity;
	public GameObject resultPopUpEntity;
	public GameObject resultLosePopUpEntity;
	public GameObject rewardPopUpEntity;
	public GameObject pausePopupEntity;
	private GameObject tmpPopup;

    private string game_version = "v0.1";
    private int now_time_scale = 1;
	private BattleStartDirection bsDirection;
	
	/// <summary>
	/// Set by ShowResult and sent every frame while in RESULT_STANDBY; CheckResultStandby moves on
	/// only when this flag and the peer's flag are both true.
	/// </summary>
	private bool isResultStandby = false;
	
	private OnlineBattleResult result;
	
	/// <summary>
	/// Keeps OnlineBattleEnd from scheduling the end request twice, since it arrives as an RPC sent
	/// to All; the timeout retry clears it so the request can be scheduled again.
	/// </summary>
	private bool isEnd = false;
	
	private GameObject resultPanel;
	/// <summary>
	/// Blocks repeated taps on the result panel's match and edit buttons; RankMatchingStart clears
	/// it when any response arrives.
	/// </summary>
	private bool isLoad = false;
	
	/// <summary>
	/// Once true, Update, LateUpdate and the pause handler all return immediately, freezing the
	/// flow behind the error popup.
	/// </summary>
	private bool isErrorPopup = false;
	/// <summary>
	/// Set when the app is paused during loading or battle; Update then forces the battle to start
	/// alone or moves it to OUT, and ShowResult ends the battle without waiting for the peer.
	/// </summary>
	private bool isOutOfBattle = false;
		
	/// <summary>
	/// Wires model, button and cancel callbacks before MatchingStart, because matching can lead
	/// straight into callbacks that use them. The cancel button is hidden here, and MatchingStart
	/// shows it again only for the room creator.
	/// </summary>
	private void Start(){
		
		SetFooterActive(false);
		BattleSEUtil.Init();
        //マッチング待機状態にする
        mModel = GetComponent<OnlineBattleModel>();
        // These model events bring control back here: the battle start, wave clear, end of a skill
        // cut-in and the final result.
        mModel.battleStartListerner += delegate () {
            StartBattle();
        };
        mModel.waveClearListerner += delegate () {
            WaveClear();
        };
        mModel.skillCutinEndListener += delegate (int index) {
            ExecSkill(index);
        };
        mModel.showResultListener += delegate (OnlineBattleResult result) {
            ShowResult(result);
        };
        spButton.onClickListener += delegate (GameObject obj) {
            OnClickSPButton();
        };
        petButton.onClickListener += delegate (GameObject obj) {
            OnClickPetButton();
        };
		bsDirection = mModel.bsDirection.GetComponent<BattleStartDirection>();
        bsDirection.WaitRoom();
		// Cancel during matching calls the MatchingCancel API; on success it leaves Photon and
		// returns to the edit scene.
		bsDirection.cancelButton.onClickListener += delegate(GameObject obj) {
			SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
			TimeUtil.UpdateApiTimeStamp();
			MatchingCancel();
		};
		bsDirection.cancelButton.gameObject.SetActive(false);
		//マッチング待機開始
        MatchingStart();
	}

    /// <summary>
    /// Polls the handshakes that must repeat each frame, because the RPC flags can arrive in either
    /// order.
    /// </summary>
    private void Update()
    {
		if(isErrorPopup){
			return;
		}
	    //バトル中
		switch (state) {
			case BattleState.LOADING:
				// Player 1 sends its loaded flag to the peer every frame while LOADING. The peer's
				// SyncStatus answers by broadcasting BattleInitStart once both flags are true.
				// With no opponent in the room, player 1 starts alone at once.
				if(NHSingletonMonoBehaviour<DataManager>.Instance.player_num == 1){
					if(PhotonNetwork.otherPlayers.Length > 0){
						mModel.SendRPC("SyncStatus", PhotonTargets.Others, isLoaded);
					}else{
						BattleInitStart();
						return;
					}
				}else if(NHSingletonMonoBehaviour<DataManager>.Instance.player_num == 2 && NHSingletonMonoBehaviour<DataManager>.Instance.tOnline.t_user_id_1p != 0){
					if(PhotonNetwork.otherPlayers.Length <= 0){
						BattleInitStart();
						return;
					}
				}
				// A pause during loading set isOutOfBattle, so the battle is started without
				// waiting for the peer.
				if(isOutOfBattle){
					BattleInitStart();
				}
				break;		
			case BattleState.STANDBY:
				//マルチ用
				break;		
			
		    case BattleState.BATTLE:
				if(isOutOfBattle){
			        state = BattleState.OUT;
			        return;
				}
				// Marks the model as alone once, when this client is the only player left in the
				// room.
				if(!mModel.isAloneby && PhotonNetwork.playerList.Length == 1){
					mModel.isAloneby = true;
				}
				break;
				
			case BattleState.RESULT_STANDBY:
				if(PhotonNetwork.connected){
					// Sends this client's result-ready flag every frame. When no opponent is
					// connected it targets All, so this client receives its own flag and
					// CheckResultStandby can finish alone.
					mModel.SendRPC("CheckResultStandby", PhotonNetwork.otherPlayers.Length > 0 ? PhotonTargets.Others : PhotonTargets.All, isResultStandby);
				}
				break;
			
			// OutOfBattle runs on every frame that state stays OUT, so what it does repeats each
			// frame.
			case BattleState.OUT:
				if(isErrorPopup){
					return;
				}
				OutOfBattle();
				break;
		}
    }

    /// <summary>
    /// Per-frame battle step in a fixed order: timer, camera, background, arrival check, cool time,
    /// status, then the win and lose checks. SyncParam runs last so the values it sends reflect
    /// this frame's updates.
    /// </summary>
    void LateUpdate()
    {
		if(isErrorPopup){
			return;
		}
        //バトル中
		switch (state) {
		    case BattleState.BATTLE:
                //カウントタイム
                mModel.CountTime();

                //オートフォーカス
                AutoFocusCamera.AutoFocus(mModel.GetVanguardChara());
                AutoFocusCamera.AutoFocusEnemy(mModel.GetVanguardOtherChara());
                //背景ループ
                mModel.LoopBG();

                //到着チェック
                if(!mModel.CheckOnlineAllRetreat()){
                    // The arrival check is skipped while the model reports that every online unit
                    // has retreated.
                    mModel.CheckReach();
                }

                //クールタイム加算
                mModel.AddCoolTime();
                //ステータス更新
                mModel.UpdateCharaStatus();

                //勝敗チェック
                mModel.CheckWinBattle();
                mModel.CheckLoseBattle();

                mModel.SyncParam();
                break;
		}
    }

    /// <summary>
    /// Initializes the model, then hooks each character icon so that taps reach
    /// OnClickCharaIconButton. Solo matches call it from BattleInitStart; other matches call it
    /// from BattleStart after the start API.
    /// </summary>
    private void BattleInit()
    {
        mModel.Init();
        foreach (BattleIconButton battleIconButton in mModel.battleIconButtonList)
        {
            UIButton button = battleIconButton.GetComponent<UIButton>();
            button.onClickListener += delegate(GameObject obj)
            {
                OnClickCharaIconButton(obj);
            };
        }
    }
    
    /// <summary>
    /// Works only in the BATTLE state; the SP level-up plays its sound, and a tap when no level-up
    /// is possible plays the alert.
    /// </summary>
    private void OnClickSPButton()
    {
		if(!IsOnBattle()){
			return;
		}
		if(mModel.mPSp.CheckLevelUp()){	
			SoundManager.Instance.PlaySE(SoundDefine.SE_SP_LVUP);
			mModel.LevelUpSP();
		}else{
			SoundManager.Instance.PlaySE(SoundDefine.SE_ALERT);
		}
    }
    
    /// <summary>
    /// Revives the pet locally and mirrors the revival on the opponent's client through the
    /// RevivalPetOther RPC.
    /// </summary>
    private void OnClickPetButton()
    {
		if(!IsOnBattle()){
			return;
		}
		if(mModel.isPetRevival()){
			mModel.RevivalPet();
			mModel.SendRPC("RevivalPetOther", PhotonTargets.Others);
		}else{
			SoundManager.Instance.PlaySE(SoundDefine.SE_ALERT);
		}
    }

    /// <summary>
    /// Ignores taps outside BATTLE and on inactive icons. Revival takes precedence over a skill,
    /// and a skill also needs CheckReachSkill to pass; any other case plays the alert.
    /// </summary>
    private void OnClickCharaIconButton(GameObject button)
    {
		if(!IsOnBattle()){
			return;
		}
        if(!button.GetComponent<BattleIconButton>().isActive){
            return;
        }
        int index = button.GetComponent<BattleIconButton>().index;
        if(mModel.IsRevival(index))
        {
            mModel.Revival(index);
			mModel.SendRPC("RevivalOther", PhotonTargets.Others, index);
        }
        else if (mModel.IsSkill(index))
        {
			if(mModel.CheckReachSkill(index)){
				SoundManager.Instance.PlaySE(SoundDefine.SE_UNIT_TAP);
        		ExecSkill(index);
			}else{
				SoundManager.Instance.PlaySE(SoundDefine.SE_ALERT);
			}
        }else{
			SoundManager.Instance.PlaySE(SoundDefine.SE_ALERT);
		}
    }

    /// <summary>
    /// Also reached from the model's cut-in end listener, so it sets state back to BATTLE. Each
    /// call runs the skill locally and sends SkillOther so the peer plays it too.
    /// </summary>
    private void ExecSkill(int index)
    {
        state = BattleState.BATTLE;
        mModel.Skill(index);
		mModel.SendRPC("SkillOther", PhotonTargets.Others, index);
    }
    
    /// <summary>
    /// Called from the model's battle-start event and from the curtain animation callback set in
    /// BattleInitStart; it plays the BGM chosen by the online match id.
    /// </summary>
    private void StartBattle()
    {
        state = BattleState.BATTLE;
		BGMUtil.PlayPVPBGM(NHSingletonMonoBehaviour<DataManager>.Instance.tOnline.id);
        mModel.StartMotion();
    }
    
    private void WaveClear()
    {
        state = BattleState.WAVE_CLEAR;
        mModel.ShowWaveClearDirection();
    }
    
    /// <summary>
    /// Stores the result and marks this client ready for the result. A client that left during the
    /// battle, or one whose t_user_id_1p is 0 (the case BattleStart treats as solo), goes straight
    /// to the end flow. Other clients wait for the CheckResultStandby handshake.
    /// </summary>
    private void ShowResult(OnlineBattleResult result)
    {
		GetZENNEMEX.GetGAna.SendAnalysisAppView("BATTLE_RESULT");
        state = BattleState.RESULT_STANDBY;
		this.result = result;
		isResultStandby = true;
		if(isOutOfBattle)
		{
			TimeUtil.UpdateApiTimeStamp();
			OnlineBattleEnd();
			return;
		}
		if(NHSingletonMonoBehaviour<DataManager>.Instance.tOnline.t_user_id_1p == 0)//1P
		{
			TimeUtil.UpdateApiTimeStamp();
			OnlineBattleEnd();
		}
    }
    
    private void ShowOnlineBattleEnd()
    {
    }
    
	/// <summary>
	/// Runs when the peer's ready flag arrives, or this client's own flag when no opponent is
	/// connected. When both are true, it switches to RESULT, so later calls return early, and
	/// broadcasts OnlineBattleEnd to every client.
	/// </summary>
	[RPC]
    void CheckResultStandby(bool isResultStandby)
    {
		if(state != BattleState.RESULT_STANDBY){
			return;
		}
		if(this.isResultStandby && isResultStandby){
			state = BattleState.RESULT;
			TimeUtil.UpdateApiTimeStamp();
			mModel.SendRPC("OnlineBattleEnd", PhotonTargets.All);
		}
	}
    
	/// <summary>
	/// Schedules the end API two seconds later through Invoke by method name; isEnd makes any
	/// second call do nothing.
	/// </summary>
	[RPC]
    void OnlineBattleEnd()
    {
		if(isEnd){
			return;
		}
		isEnd = true;
        state = BattleState.RESULT;
        Invoke("OnlineEndRequest", 2f);
    }
    
    /// <summary>
    /// When the model reports a draw, the result type is overridden to 3 before it is sent. Every
    /// response first leaves the Photon room. On success the result panel is built with the reward.
    /// On timeout or failure, retry clears isEnd and runs the two-second path again, while cancel
    /// goes to the return-to-top popup.
    /// </summary>
    private void OnlineEndRequest()
    {
		if(mModel.IsDraw()){
			result.result_type = 3;
		}
	
		OnlineEndApi apiObj= new GameObject().AddComponent<OnlineEndApi>();
		
        apiObj.endRequestListener += delegate (string status) {
			
			LeaveBattle();
			
			if (status == "OK")
			{
			    if (apiObj.dto.errorCode == 0)
			    {
					StartCoroutine(ShowResultCor(result, apiObj.dto.onlineReward));
				
				}
				else
				{
				    ShowErrorPopUp(this.gameObject, apiObj.dto.errorCode);
				}
			}
			else if (status == "TIMEOUT" || status == "FAILED")
			{
				string message = Define.POPUP_MESS_REQUEST_TIME_OUT_DETAIL + "\n" + Define.POPUP_MESS_REQUEST_NO_RETRY_DETAIL;
				CommonPopupEntity popUp = CreatePopUp(2, this.gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, message, "str_retry", "str_cancel");
				popUp.yesButton.onClickListener += delegate(GameObject obj) {
					SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
					 popUp.Hide();
					 isEnd = false;
					 OnlineBattleEnd();
				 };
				popUp.noButton.onClickListener += delegate(GameObject obj) {
					SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
					ShowGotoTopPopUp();
					popUp.Hide();
				};
				popUp.Show();
			}
			else
			{
				ShowErrorPopUp(this.gameObject, 900001);
			}
			Destroy(apiObj.gameObject);
        };
		
		// The request carries the match id, the result type and this client's player number.
		apiObj.Request(NHSingletonMonoBehaviour<DataManager>.Instance.tOnline.id, result.result_type, NHSingletonMonoBehaviour<DataManager>.Instance.player_num);
    }

	/// <summary>
	/// Yields once before building, and returns early if a result panel already exists, so only one
	/// panel is ever created. The add-BP button is ignored while loading or while any popup is up.
	/// The match button reloads the scene through RankMatchingStart, and the edit button changes
	/// scene; both set isLoad first.
	/// </summary>
	IEnumerator ShowResultCor(OnlineBattleResult result, GetReward getReward)
	{
		yield return new WaitForSeconds(0f);
		
		if(resultPanel != null){
			yield break;
		}
		
		resultPanel = CreateGameObject(onlineBattleResultEntity, GameObject.Find("DirectionPanel"));
		resultEntity = resultPanel.GetComponent<OnlineBattleResultEntity>();
		resultEntity.bpEntity.addButton.onClickListener += delegate(GameObject obj) {
            //ロード中なら無視
            if (isLoad){
                return;
            }
			//ポップアップ中は無視
			if(resultEntity.isPopUp){
				return;
			}
			if(NHSingletonMonoBehaviour<DataManager>.Instance.isPopup){
				return;
			}
			SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
			ShowNoBPPopUp(true);		
		};

        resultEntity.matchStartButton.onClickListener += delegate (GameObject obj) {
			//ポップアップ中は無視
			if(resultEntity.isPopUp){
				return;
			}
            //ロード中なら無視
            if (isLoad)
            {
                return;
            }
            isLoad = true;
			SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
			RankMatchingStart();
		};

        resultEntity.battleEditButton.onClickListener += delegate (GameObject obj) {
			//ポップアップ中は無視
			if(resultEntity.isPopUp){
				return;
			}
            //ロード中なら無視
            if (isLoad)
            {
                return;
            }
            isLoad = true;
			SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
			
			NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_ONLINE, "edit");
		};
		
		resultEntity.Init(result, getReward);
		SetFooterActive(true);
		if(getReward != null){
			
		}		
	}

    private bool IsOnBattle()
    {
        if (state == BattleState.BATTLE)
        {
            return true;
        }
        return false;
    }
        
	/// <summary>
	/// Photon lobby callback. Both clients use the online match id as the room name, so they meet
	/// in the same room; for example, id 1234 gives room "1234". The room is capped at two players.
	/// </summary>
	private void OnJoinedLobby()
	{
		string room_name = "";
		
		switch (state)
		{
			//自分で作った部屋に入る
			case BattleState.MAKE_ROOM:
				room_name = NHSingletonMonoBehaviour<DataManager>.Instance.tOnline.id.ToString();
				PhotonNetwork.CreateRoom(room_name, isVisible:true,  isOpen:true, maxPlayers:(byte)2);
			    break;
			//部屋に入る
			case BattleState.JOIN_ROOM:
				room_name = NHSingletonMonoBehaviour<DataManager>.Instance.tOnline.id.ToString();
			    if (PhotonNetwork.JoinRoom(room_name)){ 

				}else{
					//前回の対戦相手と出会ってしまったら、部屋に入れないので、エラーを発生させて再度マッチング処理をやり直す
					OnPhotonJoinRoomFailed();
				}
			    break;
		}
	}
	
	/// <summary>
	/// Drops the Photon connection and asks the server to restart rank matching with the retry
	/// flag, which sends the current match id; the cancel button is shown again while waiting.
	/// </summary>
	private void OnPhotonJoinRoomFailed()
	{
        PhotonNetwork.LeaveRoom();
        PhotonNetwork.Disconnect();
		RankMatchingStart(true);
		bsDirection.cancelButton.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// The creator in a non-solo match reports its room to the server and then waits in ROOM_WAIT.
	/// The joiner hides the creator's cancel button and sends MatchingSuccess to All, so both
	/// clients enter LOADING together. A solo creator goes straight to MatchingSuccess.
	/// </summary>
	void OnJoinedRoom()
	{
		switch (state)
		{
			case BattleState.MAKE_ROOM:
				//ソロはいらない
				if(NHSingletonMonoBehaviour<DataManager>.Instance.tOnline.t_user_id_1p == 0)
				{
					HideCancelButtton();
					TimeUtil.UpdateApiTimeStamp();
					MatchingSuccess();
					return;
				}
				TimeUtil.UpdateApiTimeStamp();
				//部屋を作ったよ通信
				SendMakedRoom();
				break;
			case BattleState.JOIN_ROOM:
				//部屋に入ったよ通信
				SendJoinRoom();
				break;
		}
        
    }
    
    /// <summary>
    /// Fallback room name built from the room count, for example 3 existing rooms give "room4",
    /// capped at two players.
    /// </summary>
    private void OnPhotonRandomJoinFailed()
    {
		//実験でランダムに入った人が部屋作った人ととぎれとぎれFALUT処理発生したので、どうようの処理を入れてみる
        string RoomName = "room" + (PhotonNetwork.countOfRooms + 1).ToString();
        PhotonNetwork.CreateRoom(RoomName, isVisible:true, isOpen:true, maxPlayers:(byte)2);
    }
	
	//　マッチング待機開始
	private void MatchingStart(){
		// The room is created by player 1 or in a solo match (t_user_id_1p is 0); any other client
		// joins. Only the creator gets a cancel button.
		state = BattleState.MATCHING_START;
		//部屋を作る人
		if(NHSingletonMonoBehaviour<DataManager>.Instance.tOnline.t_user_id_1p == 0 || NHSingletonMonoBehaviour<DataManager>.Instance.player_num == 1)
		{
			MakeRoom();
			bsDirection.cancelButton.gameObject.SetActive(true);
		}
		else
		{
			JoinRoom();
			bsDirection.cancelButton.gameObject.SetActive(false);
		}
	}
	
	//部屋を作る人
	private void MakeRoom()
	{
		state = BattleState.MAKE_ROOM;
        // Only connects; the room step happens in OnJoinedLobby, which reads the state set here to
        // choose between creating and joining.
        PhotonNetwork.ConnectUsingSettings(game_version);
	}
	//部屋を作ったら相手を呼ぶ処理
	private void SendMakedRoom(){
		MakeRoomApi apiObj = CreateGameObject("Prefabs/Api/MakeRoomApi", this.gameObject).GetComponent<MakeRoomApi>();
		
        apiObj.endRequestListener += delegate (string status) {
			
			if (status == "OK")
			{
			    if (apiObj.dto.errorCode == 0)
			    {
					state = BattleState.ROOM_WAIT;
					
				}
				else
				{
				    ShowErrorPopUp(this.gameObject, apiObj.dto.errorCode);
				}
			}
			else if (status == "TIMEOUT" || status == "FAILED")
			{
				string message = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;
				CommonPopupEntity popUp = CreatePopUp(1, this.gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, message, "str_retry", "");
				popUp.yesButton.onClickListener += delegate(GameObject obj) {
					SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
					 popUp.Hide();
					 SendMakedRoom();
				 };
				popUp.Show();
			}
			else
			{
				ShowErrorPopUp(this.gameObject, 900001);
			}
			Destroy(apiObj.gameObject);
        };
		apiObj.Request();
	}
	
	//部屋に入る
	private void JoinRoom()
	{
		state = BattleState.JOIN_ROOM;
        PhotonNetwork.ConnectUsingSettings(game_version);
	}
	//部屋に入ったよ通信
	private void SendJoinRoom(){
		mModel.SendRPC("HideCancelButtton", PhotonTargets.Others);
		TimeUtil.UpdateApiTimeStamp();
		mModel.SendRPC("MatchingSuccess", PhotonTargets.All);
	}
	
	/// <summary>
	/// Runs on each client, with state set to LOADING before the API call so Update starts the load
	/// handshake. On success it continues to BattleStart.
	/// </summary>
	[RPC]
	private void MatchingSuccess()
	{
		state = BattleState.LOADING;
		MatchingSuccessApi apiObj = CreateGameObject("Prefabs/Api/MatchingSuccessApi", this.gameObject).GetComponent<MatchingSuccessApi>();
		
        apiObj.endRequestListener += delegate (string status) {
			
			if (status == "OK")
			{
			    if (apiObj.dto.errorCode == 0)
			    {
					TimeUtil.UpdateApiTimeStamp();
					//マッチング成功
					BattleStart();
				}
				else
				{
				    ShowErrorPopUp(this.gameObject, apiObj.dto.errorCode);
				}
			}
			else if (status == "TIMEOUT" || status == "FAILED")
			{
				string message = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;
				CommonPopupEntity popUp = CreatePopUp(1, this.gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, message, "str_retry", "");
				popUp.yesButton.onClickListener += delegate(GameObject obj) {
					SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
					 popUp.Hide();
					 // The retry repeats this request on this client only.
					 MatchingSuccess();
				 };
				popUp.Show();
			}
			else
			{
				ShowErrorPopUp(this.gameObject, 900001);
			}
			Destroy(apiObj.gameObject);
        };
		apiObj.Request();
	}

    //　バトル開始
    private void BattleStart()
    {
		OnlineStartApi apiObj= new GameObject().AddComponent<OnlineStartApi>();
		
        apiObj.endRequestListener += delegate (string status) {
			
			if (status == "OK")
			{
			    if (apiObj.dto.errorCode == 0)
			    {
					//ソロ
					if(NHSingletonMonoBehaviour<DataManager>.Instance.tOnline.t_user_id_1p == 0)
					{
						//初期化して待機状態へ
						BattleInitStart();
						//これ以下の処理はいらない
						Destroy(apiObj.gameObject);
						return;
					}
					BattleInit();
					isLoaded = true;
				}
				else
				{
				    ShowErrorPopUp(this.gameObject, apiObj.dto.errorCode);
				}
			}
			else if (status == "TIMEOUT" || status == "FAILED")
			{
				string message = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;
				CommonPopupEntity popUp = CreatePopUp(1, this.gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, message, "str_retry", "");
				popUp.yesButton.onClickListener += delegate(GameObject obj) {
					SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
					 popUp.Hide();
					 BattleStart();
				 };
				popUp.Show();
			}
			else
			{
				ShowErrorPopUp(this.gameObject, 900001);
			}
			Destroy(apiObj.gameObject);
        };

		apiObj.Request(NHSingletonMonoBehaviour<DataManager>.Instance.tOnline.id, NHSingletonMonoBehaviour<DataManager>.Instance.player_num);
	}
	
	/// <summary>
	/// Player 1 sends this every frame to the other client. The first call that sees both flags
	/// true broadcasts BattleInitStart; the STANDBY state it sets makes later calls return early.
	/// </summary>
	[RPC]
	private void SyncStatus(bool isLoaded)
	{
		if(state != BattleState.LOADING){
			return;
		}
		if(isLoaded && this.isLoaded){
			mModel.SendRPC("BattleInitStart", PhotonTargets.All);
		}
	}
	
	[RPC]
	private void BattleInitStart()
	{
		// Closes the room so no further player can join once the battle begins.
		if(PhotonNetwork.room != null){
			PhotonNetwork.room.open = false;
		}
		state = BattleState.STANDBY;
		//自分がその場で初期化
		if(NHSingletonMonoBehaviour<DataManager>.Instance.tOnline.t_user_id_1p == 0){
			BattleInit();
		}
		SoundManager.Instance.PlayBGMOneShot(SoundDefine.BGM_IN_BATTLE);
		bsDirection.WaitMatchLoading();
		// When the start direction ends, the curtain opens, and the battle starts only when the
		// curtain animation completes.
		bsDirection.endListener += delegate() {
			NHSingletonMonoBehaviour<SceneManager>.Instance.OpenCurtin();
        	NHSingletonMonoBehaviour<SceneManager>.Instance.curtinAE.anim.OnAnimationComplete = delegate()
        	{
				StartBattle();
                NHSingletonMonoBehaviour<SceneManager>.Instance.HydeCurtin();
			};
		};
	}
	//マッチング回線
	private void MatchingCancel()
	{
		// The CANCEL state has no branch in Update, so per-frame handshakes stop while the cancel
		// request runs.
		state = BattleState.CANCEL;

		MatchingCancelApi apiObj = CreateGameObject("Prefabs/Api/MatchingCancelApi", this.gameObject).GetComponent<MatchingCancelApi>();
		
        apiObj.endRequestListener += delegate (string status) {
			
			if (status == "OK")
			{
			    if (apiObj.dto.errorCode == 0)
			    {
					LeaveBattle();
					//ランクマッチに戻る
					NHSingletonMonoBehaviour<SceneManager>.Instance.isSceneLoad = true;
					NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_ONLINE, "edit");
				}
				else
				{
				    ShowErrorPopUp(this.gameObject, apiObj.dto.errorCode);
				}
			}
			else if (status == "TIMEOUT" || status == "FAILED")
			{
				string message = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;
				CommonPopupEntity popUp = CreatePopUp(1, this.gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, message, "str_retry", "");
				popUp.yesButton.onClickListener += delegate(GameObject obj) {
					SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
					 popUp.Hide();
					 MatchingCancel();
				 };
				popUp.Show();
			}
			else
			{
				ShowErrorPopUp(this.gameObject, 900001);
			}
			Destroy(apiObj.gameObject);
        };
		apiObj.Request();
	}

	/// <summary>
	/// Leaves the room, then disconnects from Photon; the matching, cancel and end flows all use
	/// it.
	/// </summary>
	private void LeaveBattle()
	{
        //部屋から退場する
        PhotonNetwork.LeaveRoom();
        PhotonNetwork.Disconnect();
	}
	
	/// <summary>
	/// マッチング開始
	/// </summary>
	private void RankMatchingStart(bool isRetry = false)
	{
		RankMatchingStartApi apiObj = CreateGameObject("Prefabs/Api/RankMatchingStartApi", this.gameObject).GetComponent<RankMatchingStartApi>();
		
        apiObj.endRequestListener += delegate (string status) {
			isLoad = false;
			if (status == "OK")
			{
			    if (apiObj.dto.errorCode == 0)
			    {
					if(!NHSingletonMonoBehaviour<SceneManager>.Instance.IsCurtin()){
						
	        			NHSingletonMonoBehaviour<SceneManager>.Instance.CloseCurtin();
	        			NHSingletonMonoBehaviour<SceneManager>.Instance.curtinAE.anim.OnAnimationComplete = delegate()
	        			{
							BGMUtil.PlayBGMForContent(SoundDefine.BGM_ONLINE_TOP);
							NHSingletonMonoBehaviour<SceneManager>.Instance.ReloadScene();
						};
					}else{
						NHSingletonMonoBehaviour<SceneManager>.Instance.ReloadScene();
					}
				}
				else
				{
				    ShowErrorPopUp(this.gameObject, apiObj.dto.errorCode);
				}
			}
			else if (status == "TIMEOUT" || status == "FAILED")
			{
				string message = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;
				CommonPopupEntity popUp = CreatePopUp(1, this.gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, message, "str_retry", "");
				popUp.yesButton.onClickListener += delegate(GameObject obj) {
					SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
					 popUp.Hide();
					 RankMatchingStart();
				 };
				popUp.Show();
			}
			else
			{
				ShowErrorPopUp(this.gameObject, 900001);
			}
			Destroy(apiObj.gameObject);
        };
		// The deck number comes from the value saved in PlayerPrefs.
		int deck_no = PlayerPrefsUtil.LoadInt(Define.PREFS_KEY_DECK_NO);
		if(isRetry)
		{
			apiObj.Request(deck_no, NHSingletonMonoBehaviour<DataManager>.Instance.tOnline.id);
			return;
		}
		apiObj.Request(deck_no, 0);
	}

	/// <summary>
	/// Refreshes the BP display on the result panel; resultEntity exists only after ShowResultCor
	/// has built the panel.
	/// </summary>
	public override void EndBPHeal(){
	    resultEntity.bpEntity.SetParam();
	}
	
	/// <summary>
	/// 中断中断させるぞ
	/// </summary>
	/// <param name='onPause'>
	/// On pause.
	/// </param>
	private void OnApplicationPause(bool onPause)
	{
		// Pausing during the result states or behind the error popup is ignored.
		if(state == BattleState.RESULT_STANDBY || state == BattleState.RESULT){
			//リザルト時はハンドリングしない
			return;
		}
		if(isErrorPopup){
			return;
		}
		
		if(onPause)
		{
			//モバイルプラットフォームの場合のみOnApplicationPauseが使える
			//復帰チェック
			PhotonNetwork.LeaveRoom();
	        PhotonNetwork.Disconnect();
			// A pause during loading, standby, ready or battle lets the match continue locally as
			// a lone client; a pause in any other state goes to OUT, where OutOfBattle shows the
			// error popup.
			if(state == BattleState.LOADING)
			{
				isOutOfBattle = true;
				mModel.isAloneby = true;
			}else if(state == BattleState.BATTLE || state == BattleState.READY || state == BattleState.STANDBY)
			{
				isOutOfBattle = true;
				mModel.isAloneby = true;
			}else{
				state = BattleState.OUT;
			}
		}else{
		}
	}
	
	/// <summary>
	/// With isOutOfBattle set, it submits result 2 to the model. Otherwise it shows error popup
	/// 114002 and sets isErrorPopup, which halts all frame updates.
	/// </summary>
	private void OutOfBattle()
	{
		//呼ばれる度に実行されてしまうので、ここで調整
		if(isOutOfBattle){
			mModel.SendResult(2);
		}else{
			ShowErrorPopUp(this.gameObject, 114002);
			isErrorPopup = true;
		}
	}
	
	/// <summary>
	/// RPC sent by the joining client so the room creator can no longer cancel once matched.
	/// </summary>
	[RPC]
	private void HideCancelButtton()
	{
		bsDirection.cancelButton.gameObject.SetActive(false);
	}
}
