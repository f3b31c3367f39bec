/*
 * Runs the quest map screen. On start it either shows a pending battle result first or goes
 * straight to the map; in both cases it builds the quest list for the current difficulty, loads
 * that difficulty's map sprite and spawns stage buttons from a coroutine. The field now_diff_type
 * picks which master quests are listed, while DataManager's now_m_quest_id and now_diff_type carry
 * the selection across scenes and are reset to -1 when the difficulty changes or the treasure
 * screen opens. Every click handler first asks IsClickButton, which refuses input while the
 * curtain, a result, a chosen stage or a scroll animation is active. Button handlers are wired
 * only after Init, and on the result path only once the result entity reports that it has
 * finished.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class QuestAreaAction : RootAction {
	public GameObject FigureObj;
	public GameObject stageButtons;
	public GameObject buttonPrefab;
	public GameObject MapBG;
	public GameObject BtnName;
	private QuestAreaModel mModel;

	public UIButton backButton;
	public UIButton easyButton;
	public UIButton normalButton;
	public UIButton hardButton;
	public UIButton tresureButton;
	public UIScrollView scrollView;
	public GameObject nowMap2DSprite;
	public List<UIButton> stageButtonList = new List<UIButton>();
	/// <summary>
	/// Holds one PQuest per master quest of now_diff_type and is rebuilt by SetPQuestList; both
	/// button coroutines read it, so it must be filled before SetStageButton runs.
	/// </summary>
	private List<PQuest> pQuestList = new List<PQuest>();
	/// <summary>
	/// Stays true while a SpringPanel scroll is running, which makes IsClickButton refuse clicks.
	/// </summary>
	private bool isSetScroll = false;
	private bool isEasy;
	private bool isNormal;
	private bool isHard;
	/// <summary>
	/// Master quest id that SetScrollView centres on; the character placement steps set it.
	/// </summary>
	private int on_chara_quest_id;
	/// <summary>
	/// The handlers show the values in use: 1 is easy, 2 is normal, 3 is hard.
	/// </summary>
	private int now_diff_type = 1;
	/// <summary>
	/// Set once a stage is chosen and never cleared in this class, so every later click is refused
	/// until the scene changes.
	/// </summary>
	private bool isSelect = false;
	public GameObject battleResultEntity;

	private GameObject map;

	//battle
	private GameObject m_EffectPoolManager;

	//結果待ち
	private bool isResultEnd = false;

	/// <summary>
	/// Called at the end of Init. It stays empty on the result path, so buttons are not wired until
	/// EndResult.
	/// </summary>
	private Action InitListener = delegate() {
	};

    private static System.Action acn;

	void Start() {
		Destroy(GameObject.Find ("BackgroundPanel/Map/StageButtons"));

		// A non-null questResult means the scene was entered after a battle. The result is shown
		// 0.2 s after Init, and the buttons stay unwired until then.
		if(NHSingletonMonoBehaviour<DataManager>.Instance.questResult != null) {
			GetZENNEMEX.GetGAna.SendAnalysisAppView("QUEST_RESULT");
			Init();
			ExecFunctionWait(0.2f, ShowBattleResult);
		} else {
			GetZENNEMEX.GetGAna.SendAnalysisAppView("QUEST");
			Invoke("PlayMapBGM", 0.2f);
			InitListener = SetButtonEvent;
			Init();
		}
	}

	private void Init() {
		mModel = GetComponent<QuestAreaModel>();
		mModel.Init();

		// Only the clip width is replaced, by the UI root width. SetScrollView uses this same
		// width as its horizontal clamp.
		Vector4 vec = mModel.scrollView.panel.baseClipRegion;
		mModel.scrollView.panel.baseClipRegion = new Vector4(vec.x, vec.y, GetUIRootWidth(), vec.w);

		// A negative stored value, such as the -1 written by the difficulty and treasure handlers,
		// falls back to easy (1).
		now_diff_type = NHSingletonMonoBehaviour<DataManager>.Instance.now_diff_type < 0 ? 1 : NHSingletonMonoBehaviour<DataManager>.Instance.now_diff_type;
		SetPQuestList();
		SetDiffTypeButton();

		int stage_id = NHSingletonMonoBehaviour<DataManager>.Instance.GetToDayStageId();

		UI2DSprite icon = tresureButton.GetComponentInChildren<UI2DSprite>();
		// For example, stage_id 3 gives "bg_3_1"; if no sprite loads, the icon is hidden instead.
		var spriteName = "bg_" + stage_id.ToString() + "_1";
		var sp = ResourcesLoader.Load2DSprite(spriteName, "button", icon.width, icon.height);
		if(sp != null) {
			icon.sprite2D = sp;
			icon.MakePixelPerfect();
			tresureButton.LockBackground2DSprite(sp);
		} else {
			icon.enabled = false;
		}

		ChangeMapSprite();

		// A difficulty whose listed quest id the model reports as not tried shows the lock sprite
		// and has its UIButton component disabled; SetButtonEnable sets isEnabled separately.
		if(!mModel.isTryQuestByQuestId(1)) {
			easyButton.normalSprite = "diff_lock";
			easyButton.enabled = false;
		}

		if(!mModel.isTryQuestByQuestId(81)) {
			normalButton.normalSprite = "diff_lock";
			normalButton.enabled = false;
		}
		
		if(!mModel.isTryQuestByQuestId(161)) {
			hardButton.normalSprite = "diff_lock";
			hardButton.enabled = false;
		}

		SetButtonEnable();

		//AP回復ボタンイベント
		mModel.apEntity.addButton.onClickListener += delegate(GameObject obj) {
			if(NHSingletonMonoBehaviour<DataManager>.Instance.questResult != null) {
				return;
			}
			SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);
			ShowNoAPPopUp(true);
		};

		mModel.bpEntity.addButton.onClickListener += delegate(GameObject obj) {
			if(NHSingletonMonoBehaviour<DataManager>.Instance.questResult != null) {
				return;
			}
			SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);
			ShowNoBPPopUp(true);
		};

		map = FindChildTransform(scrollView.gameObject, "Map");
		// A double-click toggles the map zoom, but only when IsClickButton allows it.
		map.GetComponent<DoubleClick>().doubleClickListener += delegate (object obj) {
			if (!IsClickButton()) {
				return;
			}
			SetMapScale();
		};

		m_EffectPoolManager = CreateGameObject("Prefabs/Manager/EffectPoolManager", gameObject);
		m_EffectPoolManager.layer = LayerMask.NameToLayer("UI");

		NHSingletonMonoBehaviour<EffectPoolManager>.Instance.isDefault = true;
		InitListener();
	}

	/// <summary>
	/// 難易度別クエストを押せたり押せなかったりするボタンを表示させるメソッド,
	/// </summary>
	private void SetButtonEnable() {
		// The button for the current difficulty is disabled and the other two are enabled; for
		// example, now_diff_type 2 disables only normalButton.
		easyButton.isEnabled = now_diff_type == 1 ? false : true;
		normalButton.isEnabled = now_diff_type == 2 ? false : true;
		hardButton.isEnabled = now_diff_type == 3 ? false : true;
	}
	
	/// <summary>
	/// Handlers are attached with +=, so each call adds another copy. The method runs once per
	/// scene load, either through InitListener or through the guarded EndResult.
	/// </summary>
	private void SetButtonEvent() {

		backButton.onClickListener += delegate(GameObject obj) {
			OnClickBackButton(obj);
		};

		easyButton.onClickListener += delegate(GameObject obj) {
			OnClickChangeDiffTypeButton(obj);
		};

		normalButton.onClickListener += delegate(GameObject obj) {
			OnClickChangeDiffTypeButton(obj);
		};
		
		hardButton.onClickListener += delegate(GameObject obj) {
			OnClickChangeDiffTypeButton(obj);
		};

		tresureButton.onClickListener += delegate(GameObject obj) {
			OnClickTresureButton(obj);
		};
		
		SetStageButton();
	}
	
	private void ChangeMapSprite() {
		// The format "D2" pads the number, so difficulty 1 loads "map_01". UnloadUnusedAssets then
		// frees the previous map sprite now that it is no longer referenced.
		var mapIdString = "map_" + now_diff_type.ToString("D" + 2);
		var sprite = ResourcesLoader.Load2DSprite(mapIdString, "map", 2020, 2048);
		nowMap2DSprite.GetComponent<SpriteRenderer>().sprite = sprite;
		
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Uses the player's TQuest record when one exists and the master MQuest otherwise. If no quest
	/// in progress is stored (a value below 0), it records the first uncleared quest's master id
	/// minus one; for example, m_quest_id 85 stores 84, and once the stored value is non-negative,
	/// later quests leave it alone.
	/// </summary>
	private void SetPQuestList() {
		pQuestList.Clear();
		foreach(MQuest mQuest in NHSingletonMonoBehaviour<DataManager>.Instance.GetMQuestList()) {
			if(mQuest.diff_type != now_diff_type) continue;
			
			TQuest tQuest = NHSingletonMonoBehaviour<DataManager>.Instance.GetTQuest(mQuest.id);
			
			PQuest pQuest = null;
			if(tQuest != null) {
				pQuest = new PQuest(tQuest);
			} else {
				pQuest = new PQuest(mQuest);
			}
			
			//進行中でームIDが指定されていない時は設定する(差Index-1)
			if(NHSingletonMonoBehaviour<DataManager>.Instance.now_m_quest_id < 0
			   && pQuest.clear_count == 0) {
				NHSingletonMonoBehaviour<DataManager>.Instance.now_m_quest_id = pQuest.m_quest_id - 1;
			}
			
			pQuestList.Add(pQuest);
		}
	}

	/// <summary>
	/// Returns true on an empty list.
	/// </summary>
	private bool CheckAllStageClear() {
		foreach(PQuest pQuest in pQuestList) {
			if(pQuest.clear_count <= 0) {
				return false;
			}
		}
		return true;
	}

	/*
	 * 位置変更
	 */

	//スクロールする処理
	private void SetScrollView(float stlength) {
		MQuest mQuest = NHSingletonMonoBehaviour<DataManager>.Instance.GetMQuest(on_chara_quest_id);
		var nextPosition = new Vector3(-mQuest.x_pos, -mQuest.y_pos, 0f);

		if (nextPosition.x > 0) {
			nextPosition.x = 0;
		} else if (nextPosition.x < -mModel.scrollView.panel.baseClipRegion.z) {
			nextPosition.x = -mModel.scrollView.panel.baseClipRegion.z;
		}

		if (nextPosition.y > 0) {
			nextPosition.y = 0;
		}

		if (nextPosition.y < -1656f) {
			nextPosition.y = -1656f;
		}

		ExecuteSpringPanel(nextPosition, stlength);
	}
	

	/// <summary>
	/// The map collider is off during the spring, and clicks are blocked through isSetScroll;
	/// onFinished restores both.
	/// </summary>
	private void ExecuteSpringPanel(Vector3 pos, float stlength) {
		isSetScroll = true;
		scrollView.GetComponentInChildren<BoxCollider2D>().enabled = false;
		SpringPanel sp = SpringPanel.Begin(scrollView.gameObject, pos, stlength);
		sp.onFinished = delegate() {
			isSetScroll = false;
			scrollView.GetComponentInChildren<BoxCollider2D>().enabled = true;
		};
	}
	
	/// <summary>
	/// Zoomed-out variant: x is fixed at -568 and y is clamped to [-1080, -576]. For example, y_pos
	/// 100 gives -100, which is raised to -576.
	/// </summary>
	private void SetScrollViewForMin(float stlength) {
		MQuest mQuest = NHSingletonMonoBehaviour<DataManager>.Instance.GetMQuest(on_chara_quest_id);
		var nextPosition = new Vector3(-mQuest.x_pos, -mQuest.y_pos, 0);

		nextPosition.x = -568f;

		if (nextPosition.y > -576f) {
			nextPosition.y = -576f;
		}
		
		if (nextPosition.y < -1080f) {
			nextPosition.y = -1080f;
		}

		ExecuteSpringPanel(nextPosition, stlength);
	}

	///////////////////////////////////
	// 各種更新
	///////////////////////////////////
	
	void Update() {

		if(CheckInputEscape()) {
			// A back or escape press is ignored while another window is on top.
			if(NHSingletonMonoBehaviour<DataManager>.Instance.isTopWnd) {
				return;
			}
			OnClickBackButton(backButton.gameObject);
		}
	}

	//クエストボタン作成
	private void SetStageButton() {
		// FigureObj may still be parented under an old stage button (see SetButtonCor), so it is
		// moved out before those buttons are destroyed along with their children.
		FigureObj.transform.parent = stageButtons.transform.parent;
		//スプラインキャラ破棄
		foreach(Transform child in stageButtons.transform) {
			Destroy(child.gameObject);
		}
		//スプラインマイキャラ破棄
		foreach(Transform child in mModel.spinePanel.transform) {
			Destroy(child.gameObject);
		}

		FigureObj.SetActive(false);
		StartCoroutine(SetButtonCor());
	}

	//スプラインキャラ作成
	private IEnumerator SetSpineChara() {
		bool isAllClear = CheckAllStageClear();
		bool isRewardCharaVisible = true;
		
		GameObject button = CreateNewGameObject(gameObject);
		foreach(PQuest pQuest in pQuestList) {
			// Quests with m_stage_id above 5 are skipped here and in SetButtonCor.
			if(pQuest.m_stage_id > 5) continue;
			
			SetPosition(button, pQuest.x_pos, pQuest.y_pos, button.transform.localPosition.z);

			bool isClear = false;
			bool isGetReward = false;
			
			// A PQuest whose id is 0 counts as neither cleared nor rewarded.
			if(pQuest.id != 0) {
				if(pQuest.clear_count > 0) {
					isClear = true;
				}
				if(pQuest.get_reward > 0) {
					isGetReward = true;
				}
			}
			
			//キャラ設定
			if(pQuestList.IndexOf(pQuest) == 0) {
				mModel.CreateMyChara(button, pQuest, isClear);
				
				mModel.SetMyCharaNewPosition(button);
				
				on_chara_quest_id = pQuest.m_quest_id;
			}

			//クエストマスターIDが同じ場合(進行中ポジション)
			if(pQuest.m_quest_id == NHSingletonMonoBehaviour<DataManager>.Instance.now_m_quest_id) {
				//差分を求める
				mModel.SetMyCharaPosition(button, pQuest);
				on_chara_quest_id = pQuest.m_quest_id;
			}
			
			//次のキャラクア速を表示させる処理
			if(isRewardCharaVisible) {
				if(!isGetReward) {
					if(pQuest.visible_type > 0 && pQuest.visible_id > 0) {

							if(pQuest.visible_type == 1) {//キャラ報酬
								mModel.CreateRewordChara(button, pQuest.visible_id, isGetReward, pQuest);
								isRewardCharaVisible = false;
								yield return null;
							} else if(pQuest.visible_type == 2) {//ペット報酬
								mModel.CreateRewordPet(button, pQuest.visible_id, isGetReward, pQuest);
								isRewardCharaVisible = false;
								yield return null;
							} else if(pQuest.visible_type == 3) {//ボス
								mModel.CreateBoss(button, pQuest);
								isRewardCharaVisible = false;
								yield return null;
							}
					}
				}
			}
		}
	}
	
	
	
	//ステージ作成
	private IEnumerator SetButtonCor() {

		bool isAllClear = CheckAllStageClear();
		bool isRewardCharaVisible = true;
		
		foreach(PQuest pQuest in pQuestList) {
			if(pQuest.m_stage_id > 5) continue;

			//ボタン作成
			GameObject button = CreateGameObject(buttonPrefab, stageButtons);
			// For example, m_quest_id 5 gives "quest_005".
			button.name = "quest_" + pQuest.m_quest_id.ToString("D" + 3);
			StageButton stageButton = button.GetComponent<StageButton>();
			
			bool isClear = false;
			bool isGetReward = false;

			if(pQuest.id != 0) {
				if(pQuest.clear_count > 0) {
					isClear = true;
				}
				if(pQuest.get_reward > 0) {
					isGetReward = true;
				}

				stageButton.SetStage(pQuest, isClear);

				// FigureObj is reparented to every uncleared selectable quest in turn, so it ends
				// on the last such quest in list order, at offset (35, -27, -1).
				if(!isAllClear) {//クリアしてない
					if(pQuest.clear_count == 0) {
						FigureObj.SetActive(true);

						FigureObj.gameObject.transform.parent = stageButton.gameObject.transform;
						FigureObj.gameObject.transform.localPosition = new Vector3(35f, -27f, -1f);//上下
						
					}
				}

			} else {

				// Quests with id 0 get a not-selectable button; clicking it plays the alert sound.
				stageButton.SetNotSelect(pQuest);

			}

			
			//キャラ設定
			if(isResultEnd) {
				if(pQuestList.IndexOf(pQuest) == 0) {
					mModel.CreateMyChara(button, pQuest, isClear);
					
					mModel.SetMyCharaNewPosition(button);
					
					on_chara_quest_id = pQuest.m_quest_id;
				}

				//クエストマスターIDが同じ場合(進行中ポジション)
				if(pQuest.m_quest_id == NHSingletonMonoBehaviour<DataManager>.Instance.now_m_quest_id) {

					//差分を求める
					mModel.SetMyCharaPosition(button, pQuest);
					on_chara_quest_id = pQuest.m_quest_id;
				}
			}
			
			//クエストボタン
			stageButton.uiButton.onClickListener += delegate(GameObject obj) {
				OnClickStageButton(obj);
			};

			if(isResultEnd) {
			//次のキャラクア速を表示させる処理
				if(isRewardCharaVisible ) {
					if(!isGetReward) {
						if(pQuest.visible_type > 0 && pQuest.visible_id > 0) {
								if(pQuest.visible_type == 1) {//キャラ報酬
									mModel.CreateRewordChara(button, pQuest.visible_id, isGetReward, pQuest);
									isRewardCharaVisible = false;
								} else if(pQuest.visible_type == 2) {//ペット報酬
									mModel.CreateRewordPet(button, pQuest.visible_id, isGetReward, pQuest);
									isRewardCharaVisible = false;
								} else if(pQuest.visible_type == 3) {//ボス
									mModel.CreateBoss(button, pQuest);
									isRewardCharaVisible = false;
								}
						}
					}
				}
			}
			
			if(pQuest.m_stage_id % 10 == 9) {
				yield return null;
			}
		}
		// Without a result, characters are built by the separate SetSpineChara coroutine; with a
		// result they were already placed in the loop above.
		if(!isResultEnd) {
			StartCoroutine(SetSpineChara());
		}

		NHSingletonMonoBehaviour<SceneManager>.Instance.fadeOutDirection.FadeOut(0.5f);

		SetScrollView(100f);
	}
	
	/// <summary>
	/// Records the chosen quest and difficulty in DataManager, freezes the map by reparenting and
	/// disabling button colliders, shows loading, and plays a UI effect. The edit scene opens once
	/// the effect's returned duration has elapsed.
	/// </summary>
	private void OnClickStageButton(GameObject obj) {
		if (!IsClickButton()) {
			return;
		}
		StageButton stageButton = obj.GetComponent<StageButton>();
		
		if(stageButton.pQuest.id != 0) {
			SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);
			
			isSelect = true;
			
			//自分が押した位置に戻るように座標変更
			mModel.SetMapPosition();
			
			//フィルター外へ移動
			GameObject map = GameObject.Find("BackgroundPanel/Map");
			stageButtons.transform.parent = map.transform;
			MapBG.transform.parent = stageButtons.transform;
			BtnName.transform.parent = stageButtons.transform;
			foreach(Transform child in stageButtons.transform) {
				child.GetComponent<BoxCollider2D>().enabled = false;
			}
			FigureObj.gameObject.SetActive(false);

			NHSingletonMonoBehaviour<DataManager>.Instance.now_m_quest_id = stageButton.pQuest.m_quest_id;
			NHSingletonMonoBehaviour<DataManager>.Instance.now_diff_type = now_diff_type;
			NHSingletonMonoBehaviour<DataManager>.Instance.nowPQuest = stageButton.pQuest;
			
			NHSingletonMonoBehaviour<SceneManager>.Instance.ShowLoading();
			NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;

		    Vector3 v1 = new Vector3(0f, -0.21f, 0f);
			// The returned value is used as the number of seconds to wait before changing scene.
			float effect = NHSingletonMonoBehaviour<EffectPoolManager>.Instance.ShowUIEffect(obj, v1);
			StartCoroutine(MoveEditWait(effect));
		} else {
			SoundManager.Instance.PlaySE (SoundDefine.SE_ALERT);
		}
	}
	
	private IEnumerator MoveEditWait(float wait) {
		yield return new WaitForSeconds(wait);
		NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_QUEST, "edit", string.Empty, false);
	}
	
	
	//戻る
	private void OnClickBackButton(GameObject obj) {
		if (!IsClickButton()) {
			return;
		}
		SoundManager.Instance.PlaySE (SoundDefine.SE_CANCEL);
		SoundManager.Instance.StopBGM(true, Define.BGMFade);
		NHSingletonMonoBehaviour<SceneManager>.Instance.fadeOutDirection.FadeIn(0.3f, true);
		// The scene change waits 0.5 s, which lets the 0.3 s fade-in finish first.
		NHSingletonMonoBehaviour<SceneManager>.Instance.GoToSceneWait(0.5f, Define.SCENE_MYPAGE, "top", string.Empty);
	}
	
	/// <summary>
	/// Clicking the difficulty that is already active does nothing. Otherwise the stored quest and
	/// difficulty are reset to -1, so SetPQuestList picks the first uncleared quest of the new
	/// difficulty. The list must be rebuilt before SetStageButton, because the button coroutine
	/// reads it.
	/// </summary>
	private void OnClickChangeDiffTypeButton(GameObject obj) {
		if (!IsClickButton()) {
			return;
		}
		if(obj.Equals(easyButton.gameObject)) {

			if(now_diff_type == 1) {
				return;
			}

			now_diff_type = 1;
			
		} else if(obj.Equals(normalButton.gameObject)) {

			if(now_diff_type == 2) {
				return;
			}

			now_diff_type = 2;
			
		} else if(obj.Equals(hardButton.gameObject)) {

			if(now_diff_type == 3) {
				return;
			}

			now_diff_type = 3;
			
		}
		NHSingletonMonoBehaviour<DataManager>.Instance.now_m_quest_id = -1;
		NHSingletonMonoBehaviour<DataManager>.Instance.now_diff_type = -1;
		SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);
		ChangeMapSprite();
		SetPQuestList();
		SetStageButton();
		SetButtonEnable();
		ResetScale();

	}
	
	//難易度ボタン切り替え
	private void SetDiffTypeButton() {
		// Each DiffTypeButton's visual state mirrors its UIButton.isEnabled at the time of the
		// call.
		easyButton.GetComponent<DiffTypeButton>().SetActive(easyButton.isEnabled);
		normalButton.GetComponent<DiffTypeButton>().SetActive(normalButton.isEnabled);
		hardButton.GetComponent<DiffTypeButton>().SetActive(hardButton.isEnabled);
	}


	private void OnClickTresureButton(GameObject obj) {
		if (!IsClickButton()) {
			return;
		}
		SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);
		// Clears the stored selection before the treasure scene opens, so a later return to this
		// screen starts from the fallbacks in Init and SetPQuestList.
		NHSingletonMonoBehaviour<DataManager>.Instance.debug_tresure_stage_id = -1;
		NHSingletonMonoBehaviour<DataManager>.Instance.now_m_quest_id = -1;
		NHSingletonMonoBehaviour<DataManager>.Instance.now_diff_type = -1;
		NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_QUEST, "treasure", string.Empty, false);
	}
	
	private void SetMapScale() {
		GameObject map = FindChildTransform(scrollView.gameObject, "Map");
		// Toggles between full scale (1) and half scale (0.5); the zoomed-out view uses the fixed
		// framing of SetScrollViewForMin.
		if(map.transform.localScale.x == 1) {
			map.transform.localScale = new Vector3(0.5f, 0.5f, 1);

			SetScrollViewForMin(100f);

		} else {
			map.transform.localScale = new Vector3(1f, 1f, 1);
			SetScrollView(100f);
		}
	}
	/// <summary>
	/// Used after a difficulty change, so the new map always starts at full scale, centred on
	/// on_chara_quest_id.
	/// </summary>
	private void ResetScale() {
		GameObject map = FindChildTransform(scrollView.gameObject, "Map");
		map.transform.localScale = new Vector3(1f, 1f, 1);
			SetScrollView(100f);
	}

	/// <summary>
	/// Refreshes the AP display after a heal finishes.
	/// </summary>
	public override void EndAPHeal() {
		mModel.apEntity.SetParam();
	}
	
	public override void EndBPHeal() {
		mModel.bpEntity.SetParam();
	}

	/// <summary>
	/// Hides the footer and creates the result entity at z -10 in front of the map. When the entity
	/// reports completion, it is destroyed and EndResult continues the flow.
	/// </summary>
	private void ShowBattleResult() {
		NHSingletonMonoBehaviour<SceneManager>.Instance.SetFooterActive(false);
		GameObject resultObj = CreateGameObject(battleResultEntity, gameObject);
		AddPositionZ(resultObj, -10f);
		BattleResultEntity resultEntity = resultObj.GetComponent<BattleResultEntity>();
		resultEntity.listener += delegate() {
			Destroy(resultObj);
			EndResult();
		};
		resultEntity.Init();
	}

	private void EndResult() {
		// This guard keeps SetButtonEvent from adding a second set of handlers.
		if(isResultEnd) {//一応
			return;
		}
		isResultEnd = true;

		SetButtonEvent();
		Invoke("ShowMap", 0.2f);
	}

	/// <summary>
	/// questResult is cleared only when the curtain animation completes, so IsClickButton and the
	/// AP/BP buttons keep refusing input until then.
	/// </summary>
	private void ShowMap() {
		NHSingletonMonoBehaviour<SceneManager>.Instance.SetFooterActive(true);
		NHSingletonMonoBehaviour<DataManager>.Instance.BattleInit();
		NHSingletonMonoBehaviour<SceneManager>.Instance.OpenCurtin();
		NHSingletonMonoBehaviour<SceneManager>.Instance.curtinAE.anim.OnAnimationComplete = delegate {
			NHSingletonMonoBehaviour<DataManager>.Instance.questResult = null;
			NHSingletonMonoBehaviour<DataManager>.Instance.battleWinDto = null;
			SoundManager.Instance.PlayBGM(SoundDefine.BGM_MAP);
			NHSingletonMonoBehaviour<SceneManager>.Instance.HydeCurtin();
			GetZENNEMEX.ShowChartBoost();
		};
	}

	/// <summary>
	/// Returns false if any one of the four conditions holds: the curtain is showing, a result is
	/// pending, a stage is selected, or a scroll is running.
	/// </summary>
	private bool IsClickButton() {
		bool result = true;
		if(NHSingletonMonoBehaviour<SceneManager>.Instance.IsCurtin()) {
			result = false;
		}
		if(NHSingletonMonoBehaviour<DataManager>.Instance.questResult != null) {
			result = false;
		}
		if(isSelect) {
			result = false;
		}
		if(isSetScroll) {
			result = false;
		}
		return result;
	}
}
