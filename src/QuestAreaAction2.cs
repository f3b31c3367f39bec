/*
 * Runs the quest area map screen: it builds a scrollable, zoomable map for one difficulty, places
 * a stage button for each quest of that difficulty, and hands off to an edit panel or another
 * scene. Start calls Init either directly or after the battle result popup, and InitListener
 * decides whether SetButtonEvent runs at the end of Init or later from EndResult. Difficulty
 * switches rebuild everything in the order map sprite, quest list, buttons, button states.
 * DataManager holds the shared selection state (now_m_quest_id, now_diff_type, questResult), and
 * IsClickButton gates every input handler while a curtain, result or selection is pending.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class QuestAreaAction2 : RootAction {

  private QuestAreaModel2 mModel;
  public List<GameObject> Edit_HideObj = new List<GameObject>();
  public GameObject FigureObj;
  public GameObject stageButtons;
  public GameObject buttonPrefab;

  public GameObject MapBG;
  public GameObject BtnName;

  public UIButton backButton;
  public UIButton easyButton;
  public UIButton normalButton;
  public UIButton hardButton;
  public UIButton tresureButton;


  public GameObject scrollView;
  public GameObject nowMap2DSprite;
  public GameObject EditTree;
  /// <summary>
  /// RealTime moment when the stage selection effect finishes; OpenEdit_Wait holds the edit panel
  /// back until then.
  /// </summary>
  float m_OpenEditWait;
  bool isSetScroll = false;
  GameObject center_obj;

  bool isEasy = false;
  bool isNormal = false;
  bool isHard = false;

  int now_diff_type = 1;

  List<PQuest> pQuestList = new List<PQuest>();

  /// <summary>
  /// Quest id of the stage the player character was last placed at, set while building buttons or
  /// spine characters.
  /// </summary>
  int on_chara_quest_id = 0;

  #region Bool
  bool isSelect = false;

  #endregion

  GameObject map;

  GameObject m_EffectPoolManager;

  private Camera m_QuestCamera;
  private cScrollView m_ScrollView;

  private int m_MapZoomNo;

  /// <summary>
  /// Becomes true once the battle result popup has closed, and from then on SetButtonCor places the
  /// characters itself instead of starting SetSpineChara.
  /// </summary>
  bool isResultEnd = false;

  /// <summary>
  /// No-op by default so that after a battle Init leaves button events unbound until EndResult
  /// binds them; Start swaps in SetButtonEvent on the normal path.
  /// </summary>
  System.Action InitListener = () => {};

  void Start() {
    StopWatch.ShowTimerLog("Call QuestAreaAction2 Start");
    StopWatch.Start();
    StopWatch.ShowTimerLog("QuestAreaAction2 Start");

    Destroy(GameObject.Find("BackgroundPanel/Map/StageButtons"));

    center_obj = CreateNewGameObject(scrollView);

    center_obj.layer = UnityEngine.LayerMask.NameToLayer("QUEST_MAP");

    // A pending questResult means we arrived from a battle, so the result popup is shown first and
    // its listener later continues the setup through EndResult.
    if(NHSingletonMonoBehaviour<DataManager>.Instance.questResult != null) {
      GetZENNEMEX.GetGAna.SendAnalysisAppView("QUEST_RESULT");
      Init();
      ShowBattleResult();
    } else {
      GetZENNEMEX.GetGAna.SendAnalysisAppView("QUEST");
      Invoke("PlayMapBGM", 0.2f);
      InitListener = SetButtonEvent;
      Init();
    }
  }

  void Init() {
    StopWatch.ShowTimerLog("Init開始");

    mModel = GetComponent<QuestAreaModel2>();
    mModel.Init();

    map = FindChildTransform(this.scrollView.gameObject, "Map");
    Vector3 pos = map.transform.localPosition;
    // Shifts the map to stay centred for UI roots narrower or wider than 1136; for a width of
    // 1000, x = 568 + 136 / 2 = 636.
    pos.x = 568 + (1136 - GetUIRootWidth()) / 2 ;
    map.transform.localPosition = pos;

    GameObject questCameraObj = GameObject.Find("QUESTCamera");
    m_QuestCamera = questCameraObj.GetComponent<Camera>();

    m_ScrollView = GetComponent<cScrollView>();

    BoxCollider2D mapBC = map.GetComponent<BoxCollider2D>();

    // Scroll bounds come from the view size and the map's collider size; ChangeMapSprite later
    // resets the maximum from the actual sprite.
    m_ScrollView.Create(GetUIRootWidth(), GetUIRootHeight(), mapBC.size.x, mapBC.size.y);

    // A negative stored difficulty, which the difficulty and treasure handlers write, falls back
    // to difficulty 1.
    now_diff_type = NHSingletonMonoBehaviour<DataManager>.Instance.now_diff_type < 0 ?
        1 : NHSingletonMonoBehaviour<DataManager>.Instance.now_diff_type;

    SetPQuestList();
    SetDiffTypeButton();

    int to_day_stage_id = NHSingletonMonoBehaviour<DataManager>.Instance.GetToDayStageId();

    UI2DSprite tresureButtonSprite = tresureButton.GetComponentInChildren<UI2DSprite>();

    // For a today stage id of 4, this loads "bg_4_1"; if no sprite is found, the button's sprite
    // is hidden rather than left showing a stale image.
    string spriteName = "bg_" + to_day_stage_id + "_1";
    Sprite spr = ResourcesLoader.Load2DSprite(spriteName, "button", tresureButtonSprite.width, tresureButtonSprite.height);
    if (spr != null) {
      tresureButtonSprite.sprite2D = spr;
      tresureButtonSprite.MakePixelPerfect();
      tresureButton.LockBackground2DSprite(spr);
    } else{
      tresureButtonSprite.enabled = false;
    }

    ChangeMapSprite();

    // Each difficulty button is locked with the "diff_lock" sprite unless the model reports the
    // matching quest id (1, 81 or 161) as tried.
    if( !mModel.isTryQuestByQuestId(1)){
      easyButton.normalSprite = "diff_lock";
      easyButton.enabled = false;
    }

    if( !mModel.isTryQuestByQuestId(81)){
      normalButton.normalSprite = "diff_lock";
      normalButton.enabled = false;
    }

    if( !mModel.isTryQuestByQuestId(161)){
      hardButton.normalSprite = "diff_lock";
      hardButton.enabled = false;
    }

    SetButtonEnable();

    mModel.apEntity.addButton.onClickListener += (obj) => {
      // The AP and BP add buttons do nothing while a battle result is still pending.
      if(NHSingletonMonoBehaviour<DataManager>.Instance.questResult != null) return;
      SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
      ShowNoAPPopUp(true);
    };

    mModel.bpEntity.addButton.onClickListener += (obj) => {
      if(NHSingletonMonoBehaviour<DataManager>.Instance.questResult != null) return;
      SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
      ShowNoBPPopUp(true);
    };

    map.GetComponent<DoubleClick>().doubleClickListener += (object obj) => {
      if(!IsClickButton()) return;
      SetMapScale((Vector2)obj);
    };

    // Drag deltas move the scroll centre directly; UpdateScrollPos then applies the culled
    // position to the scroll view transform.
    map.GetComponent<Drag>().dragListener += (object obj) => {
      if(!IsClickButton()) return;
      if(obj == null) return;
      Vector2 touchPos = (Vector2)obj;

      Vector3 cPos = this.m_ScrollView.GetCenterPos();
      cPos.x += touchPos.x;
      cPos.y += touchPos.y;
      this.m_ScrollView.SetCenterPos(cPos);

      UpdateScrollPos();
    };

    StopWatch.ShowTimerLog("Init終了");

    m_EffectPoolManager = CreateGameObject("Prefabs/Manager/EffectPoolManager", this.gameObject);
    m_EffectPoolManager.layer = UnityEngine.LayerMask.NameToLayer("QUEST_MAP");

    NHSingletonMonoBehaviour<EffectPoolManager>.Instance.isDefault = true;

    // Either SetButtonEvent on the normal path or nothing after a battle, so stage buttons are
    // only built once the result flow allows it.
    InitListener();
  }

  void SetButtonEnable() {
    // Disables the button of the current difficulty so it can't be reselected, and enables the
    // other two.
    easyButton.isEnabled = now_diff_type != 1;
    normalButton.isEnabled = now_diff_type != 2;
    hardButton.isEnabled = now_diff_type != 3;
  }

  /// <summary>
  /// Uses += on the listeners, so it must run only once per screen; EndResult's isResultEnd guard
  /// and the no-op InitListener keep it to one call on each path.
  /// </summary>
  void SetButtonEvent() {
    StopWatch.ShowTimerLog("SetButtonEvent開始");

    backButton.onClickListener += (obj) => {
      OnClickBackButton(obj);
    };

    easyButton.onClickListener += (obj) => {
      OnClickChangeDiffTypeButton(obj);
    };

    normalButton.onClickListener += (obj) => {
      OnClickChangeDiffTypeButton(obj);
    };

    hardButton.onClickListener += (obj) => {
      OnClickChangeDiffTypeButton(obj);
    };

    tresureButton.onClickListener += (obj) => {
      OnClickTresureButton(obj);
    };

    SetStageButton();
  }

  void ChangeMapSprite() {

    StopWatch.ShowTimerLog("Map画像ロード開始");

    // Zero-padded difficulty, e.g. difficulty 3 loads "map_03".
    string spriteName = "map_" + now_diff_type.ToString("D2");

    Sprite spr = ResourcesLoader.Load2DSprite(spriteName, "map", 2020, 2048);

    nowMap2DSprite.GetComponent<SpriteRenderer>().sprite = spr;
    // The scroll limit is the sprite's pixel size times the map transform's scale, e.g. a
    // 2020-wide rect at x scale 1.5 gives 3030.
    this.m_ScrollView.ChangeMaxSize(spr.textureRect.width * this.nowMap2DSprite.transform.localScale.x, spr.textureRect.height * this.nowMap2DSprite.transform.localScale.y);

    // Lets the map texture replaced on a difficulty switch be released once nothing references it.
    Resources.UnloadUnusedAssets();

    StopWatch.ShowTimerLog("Map画像ロード完了");
  }

  //!pQuestListの更新
  void SetPQuestList() {
    pQuestList.Clear();

    List<MQuest> mQuestList = NHSingletonMonoBehaviour<DataManager>.Instance.GetMQuestList();
    foreach (var mQuest in mQuestList)
    {
        // Keeps only quests of the current difficulty; a TQuest record, when there is one, takes
        // precedence over the master data.
        if(mQuest.diff_type != now_diff_type)
        {
          continue;
        }

        TQuest tQuest = NHSingletonMonoBehaviour<DataManager>.Instance.GetTQuest(mQuest.id);

        PQuest quest = null;
        if (tQuest != null) {
          quest = new PQuest(tQuest);
        } else {
          quest = new PQuest(mQuest);
        }

        // キャラを中心に持ってくる
        if (NHSingletonMonoBehaviour<DataManager>.Instance.now_m_quest_id < 0 && quest.clear_count == 0) {
          NHSingletonMonoBehaviour<DataManager>.Instance.now_m_quest_id = quest.m_quest_id - 1;
        }

        pQuestList.Add(quest);
    }
  }

  //!全てのステージをクリアしているか
  bool CheckAllStageClear() {
    // Returns true for an empty list as well, since no quest fails the check.
    foreach(PQuest pQuest in pQuestList) {
      if(!(pQuest.clear_count > 0))
      {
          return false;
      }
    }

    return true;
  }

  void Update() {
    // Escape acts like the back button unless another window is on top.
    if (this.CheckInputEscape()) {
      if(NHSingletonMonoBehaviour<DataManager>.Instance.isTopWnd) {
        return;
      }
      OnClickBackButton(this.backButton.gameObject);
    }

    // While a zoom animation is running, the camera's orthographic size follows the view size and
    // the position is re-culled each frame.
    if (m_ScrollView.UpdateViewSize()) {
        m_QuestCamera.orthographicSize = m_ScrollView.GetViewSize();
        UpdateScrollPos();
    }
  }

  void UpdateScrollPos() {
    this.scrollView.transform.localPosition = m_ScrollView.MathCullingPos();
  }

  //!ボタンを生成し、位置、テクスチャを決める
  void SetStageButton () {

    StopWatch.ShowTimerLog("buttonの破棄開始");

    // FigureObj may be parented under an old stage button, so it is moved out first, otherwise
    // destroying that button would destroy it too.
    FigureObj.transform.parent = this.stageButtons.transform.parent;
    foreach(Transform stageButton in this.stageButtons.transform.transform) {
      Destroy(stageButton.gameObject);
    }

    // Characters from the previous build are cleared along with the buttons, because both are
    // recreated for the new quest list.
    foreach(Transform spine in mModel.spinePanel.transform) {
      Destroy(spine.gameObject);
    }

    StopWatch.ShowTimerLog("button生成開始");

    FigureObj.SetActive(false);
    StartCoroutine(SetButtonCor());
  }

  IEnumerator SetSpineChara() {
    bool isAllClear = CheckAllStageClear();
    bool isRewardCharaVisible = true;

    // A single helper object is moved to each quest's map position in turn and serves as the
    // anchor for any character placed there.
    GameObject button = CreateNewGameObject(this.gameObject);

    foreach (PQuest pQuest in pQuestList) {
      // Quests with m_stage_id above 5 get neither a character nor a button in SetButtonCor.
      if (pQuest.m_stage_id > 5) continue;

      SetPosition(button, pQuest.x_pos, pQuest.y_pos, button.transform.localPosition.z);

      bool isClear = false;
      bool isGetReward = false;

      if (pQuest.id != 0) {
        if (pQuest.clear_count > 0) {
          isClear = true;
        }
        if (pQuest.get_reward > 0) {
          isGetReward = true;
        }
      }

      //キャラを配置
      if (pQuestList.IndexOf(pQuest) == 0) {
          mModel.CreateMyChara (button, pQuest, isClear);
          mModel.SetMyCharaNewPosition(button);
          m_ScrollView.SetCenterPos (button.transform.localPosition, 0);
          on_chara_quest_id = pQuest.m_quest_id;
      }

      //戦闘したステージの位置に配置
      if (pQuest.m_quest_id == NHSingletonMonoBehaviour<DataManager>.Instance.now_m_quest_id ) {
          mModel.SetMyCharaPosition(button, pQuest);
          m_ScrollView.SetCenterPos (button.transform.localPosition, 0);
          UpdateScrollPos();
          on_chara_quest_id = pQuest.m_quest_id;
      }

      //報酬キャラ及びボスを配置
      if (isRewardCharaVisible && !isGetReward) {
        if (pQuest.visible_type > 0 && pQuest.visible_id > 0) {
          if (pQuest.visible_type == 1) {
            mModel.CreateRewordChara(button, pQuest.visible_id, isGetReward, pQuest);
            isRewardCharaVisible = false;
            StopWatch.ShowTimerLog("キャラを生成");
            yield return null;
          } else if (pQuest.visible_type == 2) {
            mModel.CreateRewordPet(button, pQuest.visible_id, isGetReward, pQuest);
            isRewardCharaVisible = false;
            StopWatch.ShowTimerLog("ペットを生成");
            yield return null;
          } else if (pQuest.visible_type == 3) {
            mModel.CreateBoss(button, pQuest);
            isRewardCharaVisible = false;
            StopWatch.ShowTimerLog("ボスを生成");
            yield return null;
          }
        }  
      }
    }
    StopWatch.ShowTimerLog("SetSpineChara End");
  }

  IEnumerator SetButtonCor () {
    bool isAllClear = CheckAllStageClear();
    bool isRewardCharaVisible = true;

    foreach (PQuest pQuest in pQuestList) {
      if (pQuest.m_stage_id > 5) continue;

      GameObject button = CreateGameObject(buttonPrefab, stageButtons);
      // Buttons are named by zero-padded quest id, e.g. quest 7 becomes "quest_007".
      button.name = "quest_" + pQuest.m_quest_id.ToString("D3");

      StopWatch.ShowTimerLog("buttonインスタンス化");

      StageButton stageButton = button.GetComponent<StageButton>();

      bool isClear = false;
      bool isGetReward = false;

      // Quests with id 0 get a non-selectable button, and clicking them plays the alert sound in
      // OnClickStageButton.
      if(pQuest.id != 0) {
        if(pQuest.clear_count > 0) {
          isClear = true;
        }
        if(pQuest.get_reward > 0) {
          isGetReward = true;
        }
        stageButton.SetStage(pQuest, isClear);

        // FigureObj is re-parented to every uncleared quest in turn, so it ends up on the last
        // uncleared one in list order; once all quests are cleared it stays hidden.
        if (!isAllClear && pQuest.clear_count == 0) {
          FigureObj.SetActive(true);
          FigureObj.gameObject.transform.parent = stageButton.gameObject.transform;
          FigureObj.gameObject.transform.localPosition = new Vector3(35, -27, -1);
        }
      } else {
        stageButton.SetNotSelect(pQuest);
      }

     

      stageButton.uiButton.onClickListener += (obj) => {
        OnClickStageButton(obj);
      };

      // After a battle, characters are placed on the real buttons here with the same rules as
      // SetSpineChara, but without moving the scroll centre.
      if (isResultEnd) {
        //キャラを配置
        if (pQuestList.IndexOf(pQuest) == 0) {
            mModel.CreateMyChara (button, pQuest, isClear);
            mModel.SetMyCharaNewPosition(button);
            
            on_chara_quest_id = pQuest.m_quest_id;
        }

        //戦闘したステージの位置に配置
        if (pQuest.m_quest_id == NHSingletonMonoBehaviour<DataManager>.Instance.now_m_quest_id ) {
            mModel.SetMyCharaPosition(button, pQuest);
            
            on_chara_quest_id = pQuest.m_quest_id;
        }

        //報酬キャラ及びボスを配置
        if (isRewardCharaVisible && !isGetReward) {
          if (pQuest.visible_type > 0 && pQuest.visible_id > 0) {
            if (pQuest.visible_type == 1) {
              mModel.CreateRewordChara(button, pQuest.visible_id, isGetReward, pQuest);
              isRewardCharaVisible = false;
            } else if (pQuest.visible_type == 2) {
              mModel.CreateRewordPet(button, pQuest.visible_id, isGetReward, pQuest);
              isRewardCharaVisible = false;
            } else if (pQuest.visible_type == 3) {
              mModel.CreateBoss(button, pQuest);
              isRewardCharaVisible = false;
            }
          }
        }
      }

      if (pQuest.m_stage_id % 10 == 9) {
          yield return null;
      }
    }
    StopWatch.ShowTimerLog("Spineキャラの生成開始");

    // On the normal path, the characters are created by a separate coroutine after every button
    // exists.
    if (!isResultEnd) {
      StartCoroutine(SetSpineChara());
    }
    

    NHSingletonMonoBehaviour<SceneManager>.Instance.fadeOutDirection.FadeOut(0.5f);

    StopWatch.ShowTimerLog("buttonロード完了");
  }
  
  //stageをタッチしたときのコールバック 
  void OnClickStageButton(GameObject obj) {
    // A blocked click is dropped silently, while a non-selectable stage gives alert feedback
    // below.
    if(!IsClickButton()) return;

    StageButton stageButton = obj.GetComponent<StageButton>();

    // クエストの解放条件を満たしたらエディットへ
    if (stageButton.pQuest.id != 0) {
      SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
      // isSelect and the disabled colliders block further input until EndEdit resets both.
      isSelect = true;

      mModel.SetMapPosition();

      //buttonのタッチ無効処理
      foreach(Transform button in this.stageButtons.transform) {
        if(button.GetComponent<BoxCollider2D>() != null) {
          button.GetComponent<BoxCollider2D>().enabled = false;
        }
      }
      // The chosen quest and difficulty are stored so the edit panel and the return from battle
      // can restore this position.
      NHSingletonMonoBehaviour<DataManager>.Instance.now_m_quest_id = stageButton.pQuest.m_quest_id;
      NHSingletonMonoBehaviour<DataManager>.Instance.now_diff_type = now_diff_type;

      NHSingletonMonoBehaviour<DataManager>.Instance.nowPQuest = stageButton.pQuest;

      NHSingletonMonoBehaviour<SceneManager>.Instance.ShowLoading();

      NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;

      //選択時演出
      Vector3 scale = new Vector3(0, -0.21f);
      float waitTime = NHSingletonMonoBehaviour<EffectPoolManager>.Instance.ShowUIEffect(obj, scale);
      // The edit panel becomes visible only after the effect's reported duration has passed.
      m_OpenEditWait = RealTime.time + waitTime;

      OpenEdit();
    } else {
      SoundManager.Instance.PlaySE(SoundDefine.SE_ALERT);
      return;
    }
  }

  /// <summary>
  /// エディットシーンを開く処理
  /// </summary>
  void OpenEdit() {
    EditTree.SetActive(false);
    // The panel is built under the inactive EditTree, and OpenEnd runs when creation finishes.
    StartCoroutine(CreateGameObjectIEnumerator("Prefabs/UI/ja/Panel/" + Define.SCENE_QUEST + "/Edit2Panel", EditTree, OpenEnd));
  }

  public void OpenEnd(string str) {
    StartCoroutine(this.OpenEdit_Wait());
  }

  IEnumerator OpenEdit_Wait() {
    // Waits on RealTime until the selection effect ends, then swaps the hidden map UI for the edit
    // tree.
    while (RealTime.time < m_OpenEditWait) {
      yield return null;
    }

    for (int i = 0; i < Edit_HideObj.Count; i++) {
      Edit_HideObj [i].SetActive(false);
    }
    EditTree.SetActive(true);
  }

  /// <summary>
  /// エディットの画面を削除
  /// </summary>
  public void EndEdit() {
    // Finds the panel by name, so it relies on the created object being active and named
    // "Edit2Panel".
    GameObject obj = GameObject.Find("Edit2Panel");
    Destroy(obj);

    for (int i = 0; i < Edit_HideObj.Count; i++) {
      Edit_HideObj[i].SetActive(true);
    }

    isSelect = false;
    //buttonのタッチ有効処理
    foreach(Transform button in this.stageButtons.transform) {
      if(button.GetComponent<BoxCollider2D>() != null) {
        button.GetComponent<BoxCollider2D>().enabled = true;
      }
    }
  }

  void OnClickBackButton(GameObject obj) {
    if(!IsClickButton()) return;

    SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
    SoundManager.Instance.StopBGM(true, Define.BGMFade);

    NHSingletonMonoBehaviour<SceneManager>.Instance.fadeOutDirection.FadeIn(0.3f, true);
    NHSingletonMonoBehaviour<SceneManager>.Instance.GoToSceneWait(0.5f,Define.SCENE_MYPAGE, "top");
  }

  /// <summary>
  /// Clicking the active difficulty returns early; any other click resets the stored quest and
  /// difficulty to -1, so SetPQuestList picks the character position again from the first uncleared
  /// quest.
  /// </summary>
  void OnClickChangeDiffTypeButton (GameObject obj) {
    if(!IsClickButton()) return;

    if(obj.Equals(easyButton.gameObject)) {
      if(now_diff_type == 1) {
        return;
      }
      now_diff_type = 1;
    } else if (obj.Equals(normalButton.gameObject)) {
      if(now_diff_type == 2) {
        return;
      }
      now_diff_type = 2;
    } else if (obj.Equals(hardButton.gameObject)) {
      if(now_diff_type == 3) {
        return;
      }
      now_diff_type = 3;
    }

    NHSingletonMonoBehaviour<DataManager>.Instance.now_m_quest_id = -1;
    NHSingletonMonoBehaviour<DataManager>.Instance.now_diff_type = -1;

    SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);

    // The order matters: the map and quest list depend on now_diff_type, the buttons are built
    // from pQuestList, and the button states come last.
    ChangeMapSprite();
    SetPQuestList();
    SetStageButton();
    SetButtonEnable();
  }

  void SetDiffTypeButton()
  {
    // Mirrors each difficulty button's current isEnabled state onto its DiffTypeButton component.
    easyButton.GetComponent<DiffTypeButton>().SetActive(easyButton.isEnabled);
    normalButton.GetComponent<DiffTypeButton>().SetActive(normalButton.isEnabled);
    hardButton.GetComponent<DiffTypeButton>().SetActive(hardButton.isEnabled);
  }

  void OnClickTresureButton(GameObject obj) {
    if(!IsClickButton()) return;

    SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);

    // Clears the stored quest and difficulty so that coming back to this map starts from the
    // defaults.
    NHSingletonMonoBehaviour<DataManager>.Instance.debug_tresure_stage_id = -1;
    NHSingletonMonoBehaviour<DataManager>.Instance.now_m_quest_id = -1;
    NHSingletonMonoBehaviour<DataManager>.Instance.now_diff_type = -1;

    NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_QUEST, "treasure");
  }

  //!拡大縮小の設定
  private void SetMapScale(Vector2 tach_pos)
  {
    // Double-click toggles between view size 1.75 (m_MapZoomNo 1) and 1 (m_MapZoomNo 0); Update
    // then animates the camera to match.
    if (this.m_MapZoomNo == 0) {
      this.m_ScrollView.ChangeViewSize(1.75f, 0.5f);
      m_MapZoomNo = 1;
    } else {
      this.m_ScrollView.ChangeViewSize(1, 0.5f);
      m_MapZoomNo = 0;
    }
  }

  public override void EndAPHeal() {
    mModel.apEntity.SetParam();
  }

  public override void EndBPHeal() {
    mModel.bpEntity.SetParam();
  }

  void ShowBattleResult() {
    NHSingletonMonoBehaviour<SceneManager>.Instance.SetFooterActive (false);
    StopWatch.ShowTimerLog ("ShowBattleResult CreateGameObject");
    GameObject resultObj = CreateGameObject("Prefabs/Entity/PopUp/Result/BattleResultEntity", this.gameObject);
    StopWatch.ShowTimerLog ("ShowBattleResult CreateGameObjectEnd");

    // The result popup is moved -10 on z relative to its spawn position.
    AddPositionZ(resultObj, -10f);

    //! バトル報酬演出終了(フェードも開けていく)
    resultObj.GetComponent<BattleResultEntity> ().listener += () => {
        Destroy(resultObj);
        EndResult();
    };

    resultObj.GetComponent<BattleResultEntity> ().Init ();
  }
  void EndResult() {
    // Guards against a second listener call, which would bind SetButtonEvent's += listeners twice.
    if(isResultEnd) {
      return;
    }
    isResultEnd = true;

    SetButtonEvent();

    Invoke("ShowMap",0.2f);
  }

  void ShowMap() {
    NHSingletonMonoBehaviour<SceneManager>.Instance.SetFooterActive (true);

    NHSingletonMonoBehaviour<DataManager>.Instance.BattleInit ();
    NHSingletonMonoBehaviour<SceneManager>.Instance.OpenCurtin ();
    // questResult is cleared only when the curtain animation completes, so IsClickButton and the
    // AP/BP buttons stay blocked until then.
    NHSingletonMonoBehaviour<SceneManager>.Instance.curtinAE.anim.OnAnimationComplete = () => {
      NHSingletonMonoBehaviour<DataManager>.Instance.questResult = null;
      NHSingletonMonoBehaviour<DataManager>.Instance.battleWinDto = null;

      SoundManager.Instance.PlayBGM(SoundDefine.BGM_MAP);

      NHSingletonMonoBehaviour<SceneManager>.Instance.HydeCurtin ();

      GetZENNEMEX.ShowChartBoost ();
    };
  }

  //!選択できるかどうか
  private bool IsClickButton()
  {
    // Input is refused while a curtain shows, a battle result is pending, a stage is selected or
    // isSetScroll is set.
    bool isButtonEnable = true;
    if(NHSingletonMonoBehaviour<SceneManager>.Instance.IsCurtin()) {
      isButtonEnable = false;
    }
    if(NHSingletonMonoBehaviour<DataManager>.Instance.questResult != null) {
      isButtonEnable = false;
    }
    if(isSelect) {
      isButtonEnable = false;
    }
    if(isSetScroll) {
      isButtonEnable = false;
    }

    return isButtonEnable;
  }
}
