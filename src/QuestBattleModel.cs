/*
 * Runs one quest battle: it builds the player's side (deck characters, an optional friend and an
 * optional pet) and the current rush's enemies as Spine entity GameObjects, and routes each
 * entity's hit, heal, death, revival and knockback events back into the handlers below. Per-call
 * passes such as CheckReach, UpdateCharaStatus, AddCoolTime, LoopBG and CountTime each run one
 * step of movement, targeting and timers over the two entity lists. Enemy defeats go through
 * EraseEnemy or EraseEnemyKB, which add rewards, spawn later groups through rush conditions and
 * raise rushClearListerner or battleEndListerner. A wave clear then runs ShowWaveClear, ResetWave,
 * CreateRushEnemyAsync and the rush intro again. SP held in mPSp is the shared currency that
 * Skill, Revival and RevivalPet spend and that the icon buttons display.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using NorveRio;

public class QuestBattleModel : NHGameObject {
	public delegate void EndRequestListener (string status, bool isWin);
	public event EndRequestListener endRequestListener;

	public GameObject charaSpineEntity;
	public GameObject enemySpineEntity;
    /// <summary>
    /// Found by name at the end of Init and used as the parent of every direction and cut-in
    /// object, so those Show methods need Init to have run first.
    /// </summary>
    protected GameObject m_DirectionPanel;

    public GameObject petSpineEntity;
    public GameObject effectSpineEntity;
    protected GameObject petObject;

    /// <summary>
    /// One GameObject per PChara, in the same order as pCharaList, followed by the pet when there
    /// is one. Index i here and pCharaList[i] refer to the same unit, and Revival, Skill, IsSkill
    /// and CheckReachSkill rely on that.
    /// </summary>
    protected List<GameObject> charaEntityList = new List<GameObject>();

    /// <summary>
    /// Enemies of the current rush, both already shown and still hidden. EraseEnemy and
    /// EraseEnemyKB remove them as they are defeated, and CreateRushEnemyAsync adds the next rush's
    /// enemies.
    /// </summary>
    protected List<GameObject> enemyEntityList = new List<GameObject>();

    /// <summary>
    /// Maps each enemy's mRush.id to its GameObject for the current rush only, so
    /// SetActiveEnemyGroup can reveal a group by id. Dictionary.Add throws if two enemies of one
    /// rush share an id.
    /// </summary>
    protected Dictionary<int, GameObject> enemyEntityDic = new Dictionary<int, GameObject> ();
    protected float enemyPosX = 800f;

	public List<BattleIconButton> battleIconButtonList = new List<BattleIconButton>();

    protected List<PChara> pCharaList = new List<PChara>();

    protected List<PEnemy> pEnemyList = new List<PEnemy>();

    /// <summary>
    /// Deck and friend ids and levels under keys such as "m_chara_1_id". Because Dictionary.Add
    /// throws on a repeated key, SetPCharaList can fill it only once per instance.
    /// </summary>
    protected Dictionary<string, string> paramDic = new Dictionary<string, string> ();

    /// <summary>
    /// Read by the test helpers GetChara, ChangeActiveChara and SetTestMotion; testType chooses
    /// between this list and testEnemyList.
    /// </summary>
    protected List<GameObject> testCharaList = new List<GameObject>();

    protected List<GameObject> testEnemyList = new List<GameObject>();

    /// <summary>
    /// Sum of bonus_sp over the deck characters only (friend and pet add nothing). It seeds PSp in
    /// Init and is added again at every ResetWave.
    /// </summary>
    protected int bonus_sp;

    public GameObject battleField;

    public SPButton spButton;

    public BattleIconButton petIconButton;

    public UILabel tresureLabel;
    public UILabel jennyLabel;
    public UILabel rushLabel;
    public UILabel timeLabel;
    public UILabel restEnemyLabel;
    public UISprite restEnemyBar;
    public UISprite dashSprite;
    /// <summary>
    /// Battle seconds accumulated from scaled Time.deltaTime by CountTime; truncated to whole
    /// seconds when reported.
    /// </summary>
    public float countTime = 0f;
    public int countJenny = 0;
    public int countTresure = 0;
    public int countExp = 0;
    /// <summary>
    /// Snapshot of the user's level, exp and exp needed, taken in Init before any reward, and
    /// copied into the result by GetQuestResult.
    /// </summary>
    public int before_level = 0;
    public int before_exp = 0;
    public int before_need_exp = 0;

    public GameObject battleStartDirection;
    public GameObject rushStartAEDirection;
    public GameObject rushClearAEDirection;
    public GameObject questClearAEDirection;
    public GameObject questFeildAEDirection;
    public GameObject skillCutinDirection;
    public GameObject lilyCutinDirection;
    public GameObject rushStartLiliyAEDirection;
    public GameObject rushStartDirection;
    public GameObject bossStartAEDirection;
    /// <summary>
    /// The latest wave or quest clear direction; each ShowWaveClear or ShowQuestClear overwrites
    /// it, and DeatroyDirection destroys whichever is stored.
    /// </summary>
    protected GameObject tmpDirection;

    public PQuest pQuest;
    public UIButton tapButton;
	protected bool isLoading = false;

	public BattleWinDto battleResultDto;
	public bool isWin = false;

	public int testType = 0;

    public PSp mPSp;
    public PRush mPRush;
    public PPet mPPet;

    public BGEntity bgEntity;

    /// <summary>
    /// Set by LoopBG from the background's camera-limit check. While true, CheckReach halts
    /// characters at Define.BATTLE_RIGHT_LIMIT (and enemies at BATTLE_LEFT_LIMIT for the enemy
    /// flag) instead of letting them run.
    /// </summary>
    protected bool isCharaMoveLimit = false;
    protected bool isEnemyMoveLimit = false;

    /// <summary>
    /// Position in Define.MOTIONS for SetTestMotion; it wraps back to 0 at the array length.
    /// </summary>
    private int motionIndex = 0;

    /// <summary>
    /// Knockback icons keyed by GameObject name such as "Chara_Lane1" or "Enemy_Lane2", so units
    /// sharing a lane name share one slot and the newest icon replaces the stored reference.
    /// </summary>
    protected Dictionary<string, GameObject> kbIconDic = new Dictionary<string, GameObject>();
    public GameObject kbPIconPrefab;
    public GameObject kbEIconPrefab;
    public GameObject kbPIconPoint;
    public GameObject kbEIconPoint;
    /// <summary>
    /// Chooses which side's list CheckAllRetreat and FreezeAllChara work on: Chara for
    /// charaEntityList, Enemy for enemyEntityList.
    /// </summary>
    public enum AttackType
    {
        Chara = 0,
        Enemy,
    }
    public delegate void BattleStartListener();
    public delegate void WaveClearListener();
    public delegate void BattleEndListener(bool isWin);
    public delegate void ShowResultListener(bool isWin);
    public delegate void SkillCutinEndListener(int index);
    public delegate void LastSpurtListener();
    public delegate void LilyCutinEndListener();

	public event BattleStartListener battleStartListerner;
	public event WaveClearListener rushClearListerner;
	public event BattleEndListener battleEndListerner;
	public event ShowResultListener showResultListener;
    public event SkillCutinEndListener skillCutinEndListener;
    public event LastSpurtListener lastSpurtListener;
    public event LilyCutinEndListener lilyCutinEndListener;

    void Awake(){
        // Caches the enemy spawn X from the camera and starts with the tap button disabled.
        enemyPosX = AutoFocusCamera.GetEnemySpotX(true);
		tapButton.isEnabled = false;
    }
	/// <summary>
	/// Order matters here: SetPCharaList must fill pCharaList and bonus_sp before the icon buttons
	/// are set and before PSp is built from bonus_sp. mPSp is still null during the first
	/// SetBattleIconButton, so that call takes its zero-SP branch.
	/// </summary>
	public void Init() {
        pQuest = DataManager.Instance.nowPQuest;
        before_level = DataManager.Instance.GetTUser().level;
        before_exp = (int)DataManager.Instance.GetTUser().exp;
        before_need_exp = DataManager.Instance.GetMUserStatus(before_level).exp;
        MStage mStage = DataManager.Instance.GetMStage(pQuest.m_stage_id);
        // Stages of kind 4 always load background variant 1; all other stages load the variant for
        // the quest's diff_type.
        if(mStage.kind == 4)
        {
            bgEntity.Init(pQuest.m_stage_id, 1);
        }else
        {
            bgEntity.Init(pQuest.m_stage_id, pQuest.diff_type);
        }

        SetPCharaList();

        SetBattleIconButton();

        foreach (PChara tmp in pCharaList) {
            // IndexOf gives the unit's slot, which becomes its lane through Lane.GetLane in
            // CreateChara.
            int index = pCharaList.IndexOf(tmp);
            CreateChara(index, tmp);
        }

        List<MRush> mRushList =  DataManager.Instance.GetMRushList(pQuest.m_quest_id);
        mPRush = new PRush(mRushList);
        // Unity's StartCoroutine runs a coroutine up to its first yield before returning, and
        // CreateRushEnemyAsync does all its work before that yield, so the first rush's enemies
        // exist when Init returns.
        StartCoroutine( CreateRushEnemyAsync() );

        mPSp = new PSp(bonus_sp);

        if (mPPet != null) {
            
            // The pet is created after the characters, so it lands at index pCharaList.Count in
            // charaEntityList.
            CreatePet(pCharaList.Count, mPPet);

            string url = "enemy_" + mPPet.prefab.ToString("D4");
            petIconButton.SetChara(mPPet, mPSp.sp, false, isPetRevival());
        }
        else
        {
            petIconButton.SetNoChara();
        }
        SetBoostSPLabel();

        // GameObject.Find returns null when no object named "DirectionPanel" is active, and later
        // direction objects are parented to this result.
        m_DirectionPanel = GameObject.Find("DirectionPanel");
	}

    /// <summary>
    /// Loads the deck chosen in PlayerPrefs and turns each filled slot into a PChara with
    /// battle-scaled attack for both normal and skill attacks. Slots with id 0 are skipped and
    /// index counts only filled slots, so the ids [5, 0, 9] produce keys m_chara_1 for id 5 and
    /// m_chara_2 for id 9.
    /// </summary>
    public void SetPCharaList() {
        int deckNo = PlayerPrefsUtil.LoadInt(Define.PREFS_KEY_DECK_NO);
        List<ulong> tCharaIdList = DataManager.Instance.GetTCharaIdList(deckNo);
        int index = 1;
        foreach (ulong id in tCharaIdList) {
            if (id > 0) {
                TChara tChara = DataManager.Instance.GetTChara(id);
                PChara pChara = new PChara(tChara);
                pChara.atk = StatusChangeUtil.GetBattleAtk(pChara.atk);
                pChara.pSkill.atk = StatusChangeUtil.GetBattleAtk(pChara.pSkill.atk);
                pCharaList.Add(pChara);
                bonus_sp += pChara.bonus_sp;

                paramDic.Add("m_chara_" + index.ToString() + "_id", tChara.m_chara_id.ToString());
                paramDic.Add("m_chara_" + index.ToString() + "_lv", tChara.level.ToString());
                index++;
            }
        }

		// フレンド追加
		PChara friendPChara = DataManager.Instance.mHelpChara;
		// The friend is appended after the deck, which is why GetFriendIndex returns the last
		// index; its bonus_sp is not added to bonus_sp.
		if (friendPChara != null) {
            friendPChara.isFriend = true;
            friendPChara.atk = StatusChangeUtil.GetBattleAtk(friendPChara.atk);
            friendPChara.pSkill.atk = StatusChangeUtil.GetBattleAtk(friendPChara.pSkill.atk);
			pCharaList.Add (friendPChara);
			paramDic.Add ("m_friend_chara_id", friendPChara.m_chara_id.ToString ());
			paramDic.Add ("m_friend_chara_lv", friendPChara.level.ToString ());
		}

        TPet tPet = DataManager.Instance.GetNowTPet();
        // Without a current TPet, mPPet stays null, and GetUnitMax, isPetRevival and Init's pet
        // branch all test for that.
        if (tPet != null)
        {
            mPPet = new PPet(tPet);
            mPPet.atk = StatusChangeUtil.GetBattleAtk(mPPet.atk);
            mPPet.pSkill.atk = StatusChangeUtil.GetBattleAtk(mPPet.pSkill.atk);
        }
    }

    public void SetPEnemyList() {

        pEnemyList = new List<PEnemy>(mPRush.pEnemyList);
    }

    public void CreateChara(int index, PChara pChara) {
        // The lane depends on the unit count including the pet, so every character lane is fixed
        // only after mPPet has been set in SetPCharaList.
        pChara.lane = Lane.GetLane(index, GetUnitMax());
        GameObject tmpObj = CreateGameObject(charaSpineEntity, battleField);

        CharaSpineEntity entity = tmpObj.GetComponent<CharaSpineEntity>();
        entity.effectSpineEntity = effectSpineEntity;
        string url = "chara_" + pChara.m_chara_id.ToString("D4");
        entity.CreateSpineGameObject(url, 0.45f, "1_normal", Define.MOTIONS[0]);

        entity.Init(pChara);
        // Each entity event is forwarded to the shared handlers below: hits to AttackChara, heals
        // to HealChara, deaths to RetreatChara, revivals to SetRevivalChara, and the two knockback
        // kinds to KnockBackChara with isOut false or true.
        entity.hitListener += (GameObject hitChara, bool isSkill) => {
            AttackChara(hitChara, isSkill);
        };
        entity.healListener += (GameObject healerChara, bool isSkill) => {
            HealChara(healerChara, isSkill);
        };
        entity.deathListener += (GameObject deathChara) => {
            RetreatChara(deathChara);
        };
        entity.revivalListener += (GameObject revChara) => {
            SetRevivalChara(revChara);
        };
        entity.kbListener += (GameObject kbChara, int kb_interval) => {
            KnockBackChara(kbChara, kb_interval, false);
        };
        entity.kbOutListener += (GameObject kbChara, int kb_interval) => {
            KnockBackChara(kbChara, kb_interval, true);
        };

		Vector3 lanePos = Lane.GetLanePos(pChara.lane);
		// Characters start at Define.BATTLE_CHARA_POINT_X plus their lane's X offset; lane Y and Z
		// give the row.
		SetPosition(tmpObj, Define.BATTLE_CHARA_POINT_X + lanePos.x, lanePos.y, lanePos.z, true);
		// This name is also the key used by kbIconDic and CheckWinBattleKB, so changing the format
		// changes how icons are found.
		tmpObj.name = "Chara_Lane" + (pChara.lane + 1).ToString();
        charaEntityList.Add(tmpObj);
	}

    public void CreatePet(int index, PPet pPet) {

        // The pet takes the lane reserved for it from the total unit count; the index argument is
        // not used for placement.
        pPet.lane = Lane.GetLanePet(GetUnitMax());

        petObject = CreateGameObject(petSpineEntity, battleField);

        PetSpineEntity entity = petObject.GetComponent<PetSpineEntity>();
        // When the pet's skill ends, OnPetSkillEnd decides whether it dies.
        entity.skillEndListener += (GameObject revChara) => {
            OnPetSkillEnd(revChara);
        };
        entity.effectSpineEntity = effectSpineEntity;
        string url = "enemy_" + pPet.prefab.ToString("D4");
        float scale = (float)pPet.base_size;
        entity.CreateSpineGameObject(url, scale, "1_normal", Define.MOTIONS[0]);

        entity.Init(pPet);
        // The pet subscribes to hit, heal, death and revival but not to the knockback events that
        // characters and enemies use.
        entity.hitListener += (GameObject hitChara, bool isSkill) => {
            AttackChara(hitChara, isSkill);
        };
        entity.healListener += (GameObject healerChara, bool isSkill) => {
            HealChara(healerChara, isSkill);
        };
        entity.deathListener += (GameObject deathChara) => {
            RetreatChara(deathChara);
        };
        entity.revivalListener += (GameObject revChara) => {
            SetRevivalChara(revChara);
        };

        Vector3 lanePos = Lane.GetLanePos(pPet.lane);
        SetPosition(petObject, Define.BATTLE_CHARA_POINT_X + lanePos.x, lanePos.y, lanePos.z, true);

        petObject.name = "Pet_Lane" + (pPet.lane + 1).ToString();
        charaEntityList.Add(petObject);

        // The pet starts in StandBy with its cool time set to the maximum, so it does not enter
        // the field at creation.
        entity.StandBy();
        entity.pPet.SetCoolTimeMax();

    }

	/// <summary>
	/// Builds one enemy GameObject, hidden until its group is revealed. The scale is base_size
	/// times mRush.size, so base_size 1.2 with size 0.5 gives 0.6.
	/// </summary>
	public void CreateEnemy(PEnemy pEnemy) {
        GameObject tmpObj = CreateGameObject(enemySpineEntity, battleField);
        EnemySpineEntity entity = tmpObj.GetComponent<EnemySpineEntity>();
        entity.effectSpineEntity = effectSpineEntity;
        string url = "enemy_" + pEnemy.prefab.ToString("D4");
        float scale =  pEnemy.base_size * pEnemy.mRush.size;
        entity.CreateSpineGameObject(url, scale, "1_normal", Define.MOTIONS[0]);
        entity.Init(pEnemy);

        // Bosses forward their last spurt to lastSpurtListener only while the boss still has life
        // and the current rush is a boss rush.
        if (pEnemy.mRush.boss > 0) {
            entity.SetBoss();
            entity.lastSpurtListener += () => {
                if(entity.pData.life > 0 && mPRush.IsBossRush())
                if (lastSpurtListener != null) {
                    lastSpurtListener();
                }
            };
        }

        entity.hitListener += (GameObject hitEnemy, bool isSkill) => {
            AttackEnemy(hitEnemy, isSkill);
        };
        entity.deathListener += (GameObject deathEnemy) => {
            EraseEnemy(deathEnemy);
        };
        // Enemy knockbacks go to KnockBackChara as well; it tells characters and enemies apart by
        // entity_type.
        entity.kbListener += (GameObject kbChara, int kb_interval) => {
            KnockBackChara(kbChara, kb_interval, false);
        };
        entity.kbOutListener += (GameObject kbChara, int kb_interval) => {
            KnockBackChara(kbChara, kb_interval, true);
        };

        // A scale of -1 on X mirrors the enemy so it faces the characters on the left.
        SetScale(tmpObj, -1f, 1f, 1f);
		Vector3 lanePos = Lane.GetLanePos(pEnemy.lane);
        enemyPosX = AutoFocusCamera.GetEnemySpotX(true);
        // Unlike characters, an enemy's X comes from its mRush.pos; only Y and Z come from the
        // lane.
        SetPosition(tmpObj, pEnemy.mRush.pos, lanePos.y, lanePos.z, true);

		tmpObj.name = "Enemy_Lane" + (pEnemy.lane + 1).ToString();
		enemyEntityList.Add(tmpObj);
        enemyEntityDic.Add(pEnemy.mRush.id, tmpObj);

        // Every enemy is created inactive; SetActiveEnemyGroup reveals a group through
        // enemyEntityDic.
        tmpObj.SetActive(false);
	}

    /// <summary>
    /// Creates the enemies in pEnemyList one per frame, yielding after each.
    /// </summary>
    private IEnumerator CreateEnemyAsync()
    {
        foreach (PEnemy tmp in pEnemyList)
        {
            CreateEnemy(tmp);
            yield return null;
        }
    }

    /// <summary>
    /// Builds every enemy of every group in the current rush, all hidden, then sets the rush's next
    /// conditions. If any of them is of type C, the first group waits for CheckRushConditionC;
    /// otherwise it is shown at once and the group counter advances. enemyEntityDic is cleared
    /// first, but enemyEntityList is not, so it relies on the previous rush's enemies having been
    /// removed on defeat.
    /// </summary>
    protected IEnumerator CreateRushEnemyAsync()
    {
        enemyEntityDic.Clear();

        RushEnemy rushEnemy = mPRush.GetNowRushEnemy();

        foreach(var d in rushEnemy.enemyDic)
        {
            foreach(PEnemy pEnemy in d.Value)
            {
                CreateEnemy(pEnemy);
            }
        }

        rushEnemy.SetNextCondition();

        bool isActive = true;
        foreach (RushCondition tmp in rushEnemy.nextCondition) {
            if (tmp.type == RushCondition.ConditionType.C) {
                isActive = false;
            }
        }

        if (isActive) {
            SetActiveEnemyGroup();
            rushEnemy.AddGroup();
        }


        SetRestEnemyLifeBar();

        yield return null;
    }

    /// <summary>
    /// Shows every enemy of the current group by id. An id with no entry in enemyEntityDic throws
    /// KeyNotFoundException. Setting isMakeEnemy makes CheckRushConditionC return early and
    /// EraseEnemy skip its A and B checks until something clears the flag.
    /// </summary>
    public void SetActiveEnemyGroup() {
        RushEnemy rushEnemy = mPRush.GetNowRushEnemy();

        foreach (PEnemy temp in rushEnemy.GetNowGroupEnemyList())
        {
            enemyEntityDic[temp.mRush.id].SetActive(true);
        }

        rushEnemy.isMakeEnemy = true;
    }

    /// <summary>
    /// Spawns the next group once x passes the threshold of a type C condition. The test is
    /// strictly greater: with num 300, x 300 does nothing and x 301 spawns.
    /// </summary>
    public void CheckRushConditionC(float x)
    {
        RushEnemy rushEnemy = mPRush.GetNowRushEnemy();

        if(rushEnemy.isMakeEnemy)
        {
            return;
        }

        if (rushEnemy.nextCondition != null) {
            foreach (RushCondition tmp in rushEnemy.nextCondition) {
                if (tmp.type == RushCondition.ConditionType.C && x > tmp.num) {

                    SetActiveEnemyGroup();
                    rushEnemy.AddGroup();
                }
            }
        }
    }

	/// <summary>
	/// Returns from testCharaList when testType is 0 and from testEnemyList for any other value.
	/// </summary>
	public GameObject GetChara(int index){
		if(testType == 0){
			return testCharaList[index];
		}else{
			return testEnemyList[index];
		}
	}

	public void ChangeActiveChara(int index){
		GameObject chara = GetChara (index);
		chara.SetActive (!chara.activeInHierarchy);
	}

	public void ChangeTestType(){
		testType = testType == 0 ? 1 : 0;
	}

	/// <summary>
	/// Steps motionIndex before reading, so the first call plays Define.MOTIONS[1], and after the
	/// last entry it wraps to index 0.
	/// </summary>
	public void SetTestMotion(){
		motionIndex++;
		if(motionIndex == Define.MOTIONS.Length){
			motionIndex = 0;
		}
		string motion = Define.MOTIONS[motionIndex];
		foreach(GameObject tmp in testCharaList){
			tmp.GetComponent<SpineGameObject>().PlayAnimation(motion, true);
		}
		foreach(GameObject tmp in testEnemyList){
			tmp.GetComponent<SpineGameObject>().PlayAnimation(motion, true);
		}
	}
	public void ShowQuestStartDirection(){ 
        SetRushLabel();

        StartCoroutine (ShowQuestStart ());
	}

    /// <summary>
    /// Plays the rush intro. The first rush starts the BGM (bgm_type 4 through BGMUtil, any other
    /// type the fixed battle BGM), shows the battle start and creates the rush start direction at
    /// once. Later rushes show the lily direction with its sound and pick the rush start direction
    /// only when the intro finishes.
    /// </summary>
    IEnumerator ShowQuestStart()
    {
        GameObject bsDirection = null;
        if (mPRush.IsFiestRush())
        {
            if (pQuest.bgm_type == 4)
            {
                BGMUtil.PlayQuestBGM(pQuest.bgm_type);
            }else
            {
                SoundManager.Instance.PlayBGMOneShot(SoundDefine.BGM_IN_BATTLE);
            }
            bsDirection = CreateGameObject(battleStartDirection, m_DirectionPanel);
        }
        else
        {
            bsDirection = CreateGameObject(rushStartLiliyAEDirection, m_DirectionPanel);
            SoundManager.Instance.PlaySE(SoundDefine.SE_LILY_FLY);
        }

        // The intro is moved 50 units back on Z from its created position.
        AddPositionZ(bsDirection, -50f, true);
        AfterEffectAnimation anim = bsDirection.GetComponent<AfterEffectAnimation>();
        anim.Play();
        // OnEnterFrame hides the scene curtain at frame 5 of this intro.
        anim.OnEnterFrame += OnEnterFrame;

        GameObject AEdirection = null;
        if (mPRush.IsFiestRush())
        {
            AEdirection = CreateGameObject (rushStartAEDirection, m_DirectionPanel);
        }

        // AEdirection is captured by the closure: it is already set for the first rush, so the
        // choice below runs only on later rushes. The last rush gets the boss direction with the
        // quest's boss sprite, other rushes the normal rush start.
        anim.OnAnimationComplete += ()
        =>
        {
            if (AEdirection == null)
            {
                if (mPRush.IsLastRush())
                {
                    AEdirection = CreateGameObject(bossStartAEDirection, m_DirectionPanel);
                    string url = "enemy_" + pQuest.m_pet_id.ToString("D4");
                    string petsDir = "boss";
                    int width = 714;
                    int height = 640;
                    // Loads the boss picture from the "boss" folder by pQuest.m_pet_id at 714 by
                    // 640 and puts it on the footage with that exact name; footage with any other
                    // name keeps its sprite.
                    Sprite bossSprite = ResourcesLoader.Load2DSpriteTopLeft(url, petsDir, width, height);
                    foreach (Transform tmp in AEdirection.GetComponent<AfterEffectAnimation>().spritesHolder.transform)
                    {
                        AESpriteFootage spriteFootage = tmp.GetComponent<AESpriteFootage>();
                        if (tmp.name == "boss_0024.png (Footage)")
                        {
                            spriteFootage.SetSprite(bossSprite);
                        }
                    }
                    // Assigned with = rather than +=, so this replaces any frame handler already
                    // on the boss direction; it plays the boss sound on frame 18.
                    AEdirection.GetComponent<AfterEffectAnimation>().OnEnterFrame = (int frame) => {
                        if (frame == 18)
                        {
                            SoundManager.Instance.PlaySE(SoundDefine.SE_BOSS_APPEAR);
                        }
                    };
                }
                else
                {
                    AEdirection = CreateGameObject(rushStartAEDirection, m_DirectionPanel);
                }
            }
            StartCoroutine(ShowEnemyNumDirection(AEdirection, anim));
        };
        yield return new WaitForSeconds (0.2f);


    }

    private void OnEnterFrame(int index)
    {
        //フレーム５にこのエフェクトを出したいので決め打ち
		if(index == 5)
		{
			SceneManager.Instance.HydeCurtin();
		}
    }

    /// <summary>
    /// Freezes the rush direction at frame 0 and shows the panel with the rush number, enemy count,
    /// bonus SP and last-rush flag. When the panel reports back, the rush direction plays and the
    /// panel is destroyed. The finished intro is destroyed right away.
    /// </summary>
    private IEnumerator ShowEnemyNumDirection(GameObject AEdirection, AfterEffectAnimation anim)
    {
        AfterEffectAnimation rush_anim = AEdirection.GetComponent<AfterEffectAnimation>();
        rush_anim.GoToAndStop(0);

        RushStartDirection rush_direction = CreateGameObject(rushStartDirection, m_DirectionPanel).GetComponent<RushStartDirection>();

        rush_direction.listener += () => {
            rush_anim.Play();

            // The rush start sound plays for every rush except the last.
            if (mPRush.IsLastRush())
            {

            }
            else
            {
                SoundManager.Instance.PlaySE(SoundDefine.SE_RUSH_START);
            }
            Destroy(rush_direction.gameObject);

        };

        rush_direction.Init (mPRush.now_rush_no, mPRush.GetNowRushEnemy ().enemy_num, bonus_sp, mPRush.IsLastRush ());

        Destroy (anim.gameObject);

        // battleStartListerner fires only after the rush direction has played to the end, so the
        // battle starts after the whole intro chain.
        rush_anim.OnAnimationComplete += () => {
            Destroy (rush_anim.gameObject);

            if(battleStartListerner != null){
                battleStartListerner();
            }

        };

        // In a boss rush the BGM stops and the boss alert plays while the panel is still showing.
        if (mPRush.IsBossRush())
        {
            SoundManager.Instance.StopBGM();
            SoundManager.Instance.PlaySE(SoundDefine.SE_BOSS_ALERT);
        }
        yield return new WaitForSeconds(0);

    }

    public void ShowWaveClearDirection(){
		StartCoroutine (ShowWaveClear());
	}

	/// <summary>
	/// Waits one scaled second after freeing unused assets, sends every active unit to Wait, then
	/// plays the clear direction 50 units forward on Z. When it ends, ResetWave sets up the next
	/// rush (already chosen by SetNextRush) before its intro starts, and the direction is destroyed
	/// one second later.
	/// </summary>
	IEnumerator ShowWaveClear() {
        Resources.UnloadUnusedAssets();
        yield return new WaitForSeconds(1);

        StopMotion ();
		float direction_time = 2f;
        tmpDirection = CreateGameObject(rushClearAEDirection, m_DirectionPanel);
        AddPositionZ(tmpDirection, 50f, true);
        AfterEffectAnimation anim = tmpDirection.GetComponent<AfterEffectAnimation>();
		anim.Play();
        anim.OnAnimationComplete += () => {
            ResetWave();
            ShowQuestStartDirection();
            Destroy(tmpDirection, 1);
        };

        SoundManager.Instance.PlaySE(SoundDefine.SE_RUSH_CLEAR);
    }

	public void ShowQuestClearDirection(){
		StartCoroutine (ShowQuestClear());
	}

	/// <summary>
	/// Same lead-in as the wave clear, but when the direction ends it raises
	/// showResultListener(true) and leaves the direction in tmpDirection; the win BGM starts right
	/// away.
	/// </summary>
	IEnumerator ShowQuestClear() {

        Resources.UnloadUnusedAssets();
        yield return new WaitForSeconds(1);

        StopMotion ();
		float direction_time = 2f;
        tmpDirection = CreateGameObject(questClearAEDirection, m_DirectionPanel);
        AfterEffectAnimation anim = tmpDirection.GetComponent<AfterEffectAnimation>();
		anim.Play();

        anim.OnAnimationComplete += () => {
            if (showResultListener != null) {
                showResultListener(true);
            }
        };

        BGMUtil.PlayBGMForContent(SoundDefine.BGM_RESULT_WIN);

    }

    public void DeatroyDirection() {
        Destroy(tmpDirection);
	}

	public void StartMotion(){
	}

	/// <summary>
	/// Sends "Wait" to every active unit, the pet included; inactive units are skipped.
	/// </summary>
	public void StopMotion(){
		foreach (GameObject tmp in charaEntityList) { 
			if(tmp.activeInHierarchy){
				tmp.SendMessage("Wait");
			}
		}
    }

    /// <summary>
    /// One targeting and movement pass. Each unit that can start an attack motion either attacks a
    /// target in reach or, when not attacking and not in attack wait, runs forward or holds at the
    /// move limit. Healers look only at the front-most active unit from GetVanguardChara and
    /// attack, which starts their heal, when it is in reach and ReachChecker finds someone to heal;
    /// if it is out of heal reach they fall through to the movement part.
    /// </summary>
    public void CheckReach()
    {
		foreach(GameObject tmp in charaEntityList)
		{
            AbsSpineEntity from = tmp.GetComponent<AbsSpineEntity>();
			if(from != null && from.IsCanAttackMotionForReach())
			{
                if (from.pData.kind == Define.CHARA_KIND_HEAL)
                {
                    GameObject target = GetVanguardChara();
                    if (!target.activeInHierarchy)
                    {
                        continue;
                    }
                    AbsSpineEntity to = target.GetComponent<AbsSpineEntity>();
                    if(to != null)
                    {
                        if(to.IsDeath())
                        {
                            continue;
                        }
                        if (from.CheckHealReach(target, false))
                        {
                            if(ReachChecker.CheckHealExists(from, false, charaEntityList))
                            {
                                from.Attack();
                                continue;
                            }
                            else
                            {
                                if (from.IsWait())
                                {
                                    continue;
                                }
                                else
                                {
                                    from.Wait();
                                    continue;
                                }
                            }
                        }
                    }
				} else {
                    // Non-healers attack the first active, targetable enemy in reach, in the order
                    // GetAttackTarget returns them.
                    List<GameObject> targets = ReachChecker.GetAttackTarget(AbsSpineEntity.EntityType.CHARA, enemyEntityList);
                    foreach (GameObject enemy in targets)
                    {
                        if (enemy != null)
                        {
                            if (!enemy.activeInHierarchy)
                            {
                                continue;
                            }
                            AbsSpineEntity to = enemy.GetComponent<AbsSpineEntity>();
                            if (to.IsCanTarget() && from.CheckReach(enemy, false))
                            {
                                from.Attack();
                                break;
                            }
                        }
                    }
                }
                if (from.IsAttack())
                {
                    continue;
                }
                else
                {
                    if (from.IsAttackWait())
                    {
                        continue;
                    }else
                    {
                        // At the right limit a unit stops; Wait is sent only when it is not
                        // already waiting.
                        if (isCharaMoveLimit == true)
                        {
                            if (tmp.transform.localPosition.x >= Define.BATTLE_RIGHT_LIMIT)
                            {
                                if(from.state == SpineGameObject.MOTION_STATE.WAIT)
                                {
                                    continue;
                                }else
                                {
                                    from.Wait();
                                    continue;
                                }
                            }
                        }
                        if (from.state != SpineGameObject.MOTION_STATE.RUN)
                        {
                            from.Run();
                        }
                    }
                }
			}
		}

        foreach (GameObject tmp in enemyEntityList)
        {
            AbsSpineEntity from = tmp.GetComponent<AbsSpineEntity>();
            if (from.IsCanAttackMotionForReach())
            {
                // Enemies try the characters in a shuffled order, so when several are in reach the
                // one attacked is random.
                foreach (GameObject chara in ListUtil.Shuffle<GameObject>(charaEntityList))
                {
                    if (chara != null)
                    {
                        if (!chara.activeInHierarchy)
                        {
                            continue;
                        }
                        AbsSpineEntity to = chara.GetComponent<AbsSpineEntity>();
                        if (to != null && to.IsCanTarget() && from.CheckReach(chara, false))
                        {
                            from.Attack();
                            break;
                        }
                    }
                }
                if (from.IsAttack())
                {
                    continue;
                }
                else
                {
                    if (from.IsAttackWait())
                    {
                        continue;
                    }else
                    {
                        if (isEnemyMoveLimit == true)
                        {
                            // Enemies stop once their X is below the left limit, again sending
                            // Wait only when not already waiting.
                            if (tmp.transform.localPosition.x < Define.BATTLE_LEFT_LIMIT)
                            {
                                if(from.state == SpineGameObject.MOTION_STATE.WAIT)
                                {
                                    continue;
                                }else
                                {
                                    from.Wait();
                                    continue;
                                }
                            }
                        }
                        if (from.state != SpineGameObject.MOTION_STATE.RUN)
                        {
                            from.Run();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the active unit with the largest local X, keeping the earlier one on ties, or null
    /// when none is active.
    /// </summary>
    public GameObject GetVanguardChara()
    {
        GameObject target = null;
        foreach (GameObject chara in charaEntityList)
        {
            if (!chara.activeInHierarchy)
            {
                continue;
            }
            if (target == null)
            {
                target = chara;
            }
            else
            {
                if (target.transform.localPosition.x < chara.transform.localPosition.x)
                {
                    target = chara;
                }
            }
        }
        return target;
    }

    /// <summary>
    /// Returns the enemy with the smallest local X, meaning the one furthest left; hidden enemies
    /// count too, and an empty list returns null.
    /// </summary>
    public GameObject GetVanguardEnemy()
    {
        GameObject target = null;
        foreach (GameObject enemy in enemyEntityList)
        {
            if (target == null)
            {
                target = enemy;
            }else
            {
                if (target.transform.localPosition.x > enemy.transform.localPosition.x)
                {
                    target = enemy;
                }
            }
        }
        return target;
    }

    /// <summary>
    /// Scrolls the sky against the camera, then sets the move limits: a result of 1 limits
    /// characters, 2 limits enemies, and any other value clears both.
    /// </summary>
    public void LoopBG() {

        bgEntity.SetSky(-AutoFocusCamera.GetLocalPosition().x);

        int ret = bgEntity.CheckCameraLimit(AutoFocusCamera.GetLocalPosition());
        if(ret == 1)
        {
            isCharaMoveLimit = true;
            isEnemyMoveLimit = false;
        }else if(ret == 2)
        {
            isCharaMoveLimit = false;
            isEnemyMoveLimit = true;
        }else
        {
            isCharaMoveLimit = false;
            isEnemyMoveLimit = false;
        }
    }


    /// <summary>
    /// One status pass per call. ATTACK_WAIT counts atk_frame_count down and returns to Wait at
    /// zero or below. A retreating character switches to StandBy once off camera. A unit knocked
    /// out of the field waits for CheckDownKBOutTime, then returns on its lane if still alive.
    /// </summary>
    public void UpdateCharaStatus() {
        foreach (GameObject tmp in charaEntityList) {
            AbsSpineEntity entity = tmp.GetComponent<AbsSpineEntity>();
            switch (entity.state)
            {
                case SpineGameObject.MOTION_STATE.ATTACK_WAIT:
                    if (entity.GetNowAnimation() != Define.MOTIONS[0])
                    {
                        entity.PlayAnimation(Define.MOTIONS[0], true);
                    }
                    if (entity.pData.atk_frame_count > 0)
                    {
                        // The step is (int)Time.timeScale: at timeScale 2 the count drops by 2 per
                        // call, while any scale below 1, such as the 0 used during skill cut-ins,
                        // truncates to 0 and the count does not move.
                        entity.pData.atk_frame_count -= (int)(1f * Time.timeScale);
                    }
                    else
                    {
                        entity.pData.ResetAtkFrameCount();
                        entity.Wait();
                    }
                    break;
                case SpineGameObject.MOTION_STATE.RETREAT:
                    if (AutoFocusCamera.CheckOutOfCamera(tmp))
                    {
                        entity.StandBy();
                    }
                    break;
                case SpineGameObject.MOTION_STATE.KNOCKBACK_OUT:
                    if (entity.pData.CheckDownKBOutTime())
                    {
                        // kbIconDic is read with the indexer, which throws if KnockBackChara never
                        // stored an icon under this name.
                        Destroy(kbIconDic[tmp.name]);
                        if (entity.pData.life > 0)
                        {
                            // A surviving character comes back at the camera's character spot; one
                            // with no life goes to StandBy instead.
                            float charaX = AutoFocusCamera.GetCharaSpotX();
                            SetPosition(tmp, charaX, Lane.GetLanePos(entity.pData.lane).y, Lane.GetLanePos(entity.pData.lane).z, true);
                            entity.state = SpineGameObject.MOTION_STATE.WAIT;
                            entity.Wait();
                        }
                        else
                        {
                            entity.StandBy();
                        }
                    }
                    else
                    {
                        if(kbIconDic[tmp.name] != null)
                        {
                            kbIconDic[tmp.name].GetComponent<KbIconEntity>().UpdateTimeLabel(entity.pData.kb_out_time);
                        }
                    }
                    break;
            }
        }

        // Enemies get the same pass without the RETREAT case, and an enemy with no life after
        // knockback out is left as it is.
        foreach (GameObject tmp in enemyEntityList)
        {
            AbsSpineEntity entity = tmp.GetComponent<AbsSpineEntity>();
            switch (entity.state)
            {
                case SpineGameObject.MOTION_STATE.ATTACK_WAIT:
                    if (entity.GetNowAnimation() != Define.MOTIONS[0])
                    {
                        entity.PlayAnimation(Define.MOTIONS[0], true);
                    }
                    if (entity.pData.atk_frame_count > 0)
                    {
                        entity.pData.atk_frame_count -= (int)(1f * Time.timeScale);
                    }
                    else
                    {
                        entity.pData.ResetAtkFrameCount();
                        entity.Wait();
                    }
                    break;
                case SpineGameObject.MOTION_STATE.KNOCKBACK_OUT:
                    if (entity.pData.CheckDownKBOutTime())
                    {
                        Destroy(kbIconDic[tmp.name]);
                        if (entity.pData.life > 0)
                        {
                            float enemyX = AutoFocusCamera.GetEnemySpotX(false);
                            SetPosition(tmp, enemyX, Lane.GetLanePos(entity.pData.lane).y, Lane.GetLanePos(entity.pData.lane).z, true);
                            entity.state = SpineGameObject.MOTION_STATE.WAIT;
                            entity.Wait();
                        }
                    }
                    else
                    {
                        if(kbIconDic[tmp.name] != null)
                        {
                            kbIconDic[tmp.name].GetComponent<KbIconEntity>().UpdateTimeLabel(entity.pData.kb_out_time);
                        }
                    }
                    break;
            }
        }

    }

    /// <summary>
    /// Returns at the first active unit that is not knocked out; otherwise (all active units
    /// knocked out, or none active) the enemies are frozen and battleEndListerner(false) fires.
    /// </summary>
    public void CheckLoseBattle() {
        foreach (GameObject tmp in charaEntityList) {
            if (tmp.activeInHierarchy)
            {
                AbsSpineEntity entity = tmp.GetComponent<AbsSpineEntity>();
                if (!entity.ISKnockBackOut())
                {
                    return;
                }
            }
        }
        FreezeAllChara(AttackType.Enemy);
        if (battleEndListerner != null) {
            battleEndListerner(false);
        }

    }

    /// <summary>
    /// 吹っ飛びなしでクリアする処理
    /// </summary>
    public void CheckWinBattleKB()
    {
        // Runs only on the rush's last group. Every active enemy must be knocked out and have an
        // active icon stored under its name; any other case returns. Then all icons are cleared,
        // every enemy is settled through EraseEnemyKB (which can raise the clear or end
        // listeners), and the characters are frozen.
        if (mPRush.GetNowRushEnemy().IsLastGroup())
        {
            foreach (GameObject tmp in enemyEntityList)
            {
                if (tmp.activeInHierarchy)
                {
                    AbsSpineEntity entity = tmp.GetComponent<AbsSpineEntity>();
                    if (!entity.ISKnockBackOut())
                    {
                        return;
                    }
                    else
                    {
                        if(kbIconDic.ContainsKey(tmp.name))
                        {
                            if (kbIconDic[tmp.name] != null)
                            {
                                if (!kbIconDic[tmp.name].activeInHierarchy)
                                {
                                    return;
                                }
                            }
                        }else
                        {
                            return;
                        }
                    }
                }
            }

            ClearAllKBIcon();
            // The loop runs over a copy because EraseEnemyKB removes from enemyEntityList.
            foreach (GameObject tmp in new List<GameObject>(enemyEntityList))
            {
                EraseEnemyKB(tmp);
            }

            FreezeAllChara(AttackType.Chara);
        }
    }

    /// <summary>
    /// Characters reset their cool time and retreat, and UpdateCharaStatus later turns that into
    /// StandBy once they leave the camera. Anything without CharaSpineEntity is taken to be the pet
    /// and goes to StandBy at once after the death effect.
    /// </summary>
    public void RetreatChara(GameObject chara) {
        CharaSpineEntity entity = chara.GetComponent<CharaSpineEntity>();
        if (entity != null) {
            entity.pChara.ResetCoolTime();
            entity.Retreat();
        }
        else {
            PetSpineEntity entity2 = chara.GetComponent<PetSpineEntity>();
            NHSingletonMonoBehaviour<EffectPoolManager>.Instance.ShowDeathEffect(chara);
            entity2.StandBy();
        }

    }

    /// <summary>
    /// Marks units with no life as dead and reports whether the whole side is dead. It returns
    /// false as soon as a lifeless unit is still in an SP attack or knockback, or a living unit is
    /// found, which leaves later units unmarked for that call. An empty list returns true.
    /// </summary>
    public bool CheckAllRetreat(AttackType attack_type) {

        List<GameObject> target_charaEntityList = null;
        if(attack_type == AttackType.Chara)
        {
            target_charaEntityList = charaEntityList;
        }else
        {
            target_charaEntityList = enemyEntityList;
        }
        foreach (GameObject tmp in target_charaEntityList) {
            AbsSpineEntity entity = tmp.GetComponent<AbsSpineEntity>();
            if (!entity.IsDeath() && entity.pData.life <= 0) {
                if (entity.IsSPAttack())
                {
                    return false;
                }
                if (entity.IsKnockBack())
                {
                    return false;
                }
                entity.SetDeath();
            }
            if (!entity.IsDeath() && entity.pData.life > 0) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 敵味方を停止させる処理
    /// </summary>
    public void FreezeAllChara(AttackType attack_type) {

        List<GameObject> target_charaEntityList = null;
        if (attack_type == AttackType.Chara)
        {
            target_charaEntityList = charaEntityList;
        }
        else
        {
            target_charaEntityList = enemyEntityList;
        }

        foreach (GameObject tmp in target_charaEntityList)
        {
            AbsSpineEntity entity = tmp.GetComponent<AbsSpineEntity>();
            if (!entity.IsDeath() && !entity.IsSPAttack())
            {
                entity.Wait();
            }
        }

    }

    /// <summary>
    /// Out-of-field knockbacks also create a countdown icon under the player or enemy point. The
    /// player icon's first flag is false only when life is exactly 0, and enemy icons always pass
    /// true. Plain knockbacks only send the "KnockBack" message.
    /// </summary>
    public void KnockBackChara(GameObject chara, int kb_interval, bool isOut) {

        if (isOut)
        {
            chara.SendMessage("KnockBackOut", kb_interval);

            AbsSpineEntity entity = chara.GetComponent<AbsSpineEntity>();
            GameObject kbIconObj = null;
            if (entity.entity_type == AbsSpineEntity.EntityType.CHARA)
            {
                kbIconObj = CreateGameObject(kbPIconPrefab, kbPIconPoint);
                bool isFood = true;
                if (entity.pData.life == 0)
                {
                    isFood = false;
                }
                kbIconObj.GetComponent<KbIconEntity>().SetKbIcon(isFood, entity.pData.lane, entity.pData.kb_out_time);
            }else
            {
                kbIconObj = CreateGameObject(kbEIconPrefab, kbEIconPoint);
                kbIconObj.GetComponent<KbIconEntity>().SetKbIcon(true, entity.pData.lane, entity.pData.kb_out_time);
            }
            
            // A repeated name replaces the stored reference; ClearAllKBIcon later destroys every
            // icon under both points whether or not it is still stored here.
            if (kbIconDic.ContainsKey(chara.name))
            {
                kbIconDic[chara.name] = kbIconObj;
            }else
            {
                kbIconDic.Add(chara.name, kbIconObj);
            }
        }else
        {
            chara.SendMessage("KnockBack", kb_interval);
        }
    }

    public void SetRevivalChara(GameObject chara) {
        SetBattleIconButton ();
        SetPetIconButton ();
    }

    /// <summary>
    /// True when the character is flagged for revival and the SP covers its cost; with sp 30 and
    /// revival_sp 30 it returns true.
    /// </summary>
    public bool IsRevival(int index) {
        if (pCharaList[index].isRevival && pCharaList[index].revival_sp <= mPSp.sp) {
            return true;
        }
        return false;
    }

    public int GetFriendIndex() {
        return pCharaList.Count - 1;
    }

    /// <summary>
    /// If the pet can be revived and UseSp succeeds, it is healed, shown and revived, then placed
    /// its reach distance behind the front-most enemy. With that enemy at X 500 and reach 120 it
    /// lands at 380; with no enemy it keeps its X. A failed UseSp plays the alert sound.
    /// </summary>
    public void RevivalPet() {
        if (isPetRevival()) {
            PetSpineEntity entity = petObject.GetComponent<PetSpineEntity>();
            if (mPSp.UseSp(entity.pPet.revival_sp)) {
                SoundManager.Instance.PlaySE(SoundDefine.SE_UNIT_TAP);
                SoundManager.Instance.PlaySE(SoundDefine.SE_SUMMON_APPER);
                entity.pPet.HealAll();
                entity.pPet.isRevival = false;
                petObject.SetActive(true);
                petObject.SendMessage("Revive", true);

                Vector3 lanePos = petObject.transform.localPosition;


                //　一番前に復活するようにした
                GameObject vanguardEnemy = GetVanguardEnemy();
                float xPos = vanguardEnemy != null ? vanguardEnemy.transform.localPosition.x - entity.pPet.reach : lanePos.x;
                SetPosition(petObject, xPos, lanePos.y, lanePos.z, true);

                NHSingletonMonoBehaviour<EffectPoolManager>.Instance.ShowSummonEffect(entity.gameObject);

                SetBattleIconButton();
                SetPetIconButton();
                SetBoostSPLabel();
            }
            else
            {
                SoundManager.Instance.PlaySE(SoundDefine.SE_ALERT);
            }
        }
    }

    /// <summary>
    /// The same index is used for pCharaList and charaEntityList, so it must be a character's slot,
    /// not the pet's.
    /// </summary>
    public void Revival(int index) {
        if (IsRevival(index)) {
            AbsSpineEntity entity = charaEntityList[index].GetComponent<AbsSpineEntity>();
            if (mPSp.UseSp(pCharaList[index].revival_sp)) {
                SoundManager.Instance.PlaySE(SoundDefine.SE_UNIT_TAP);
                pCharaList[index].HealAll();
                pCharaList[index].isRevival = false;
                pCharaList[index].SetCoolTimeMax();
                charaEntityList[index].SetActive(true);
                charaEntityList[index].SendMessage("Revive", true);


                SetBattleIconButton();
                SetPetIconButton();
                SetBoostSPLabel();
            }
            else
            {
                SoundManager.Instance.PlaySE(SoundDefine.SE_ALERT);
            }
        }
    }

    /// <summary>
    /// Revives every character without spending SP, healing it, clearing its revival flag and
    /// filling its cool time; the pet only gets its cool time filled.
    /// </summary>
    public void RevivalAllChara()
    {
        foreach(GameObject tmp in charaEntityList)
        {
            AbsSpineEntity entity = tmp.GetComponent<AbsSpineEntity>();
            if (entity.entity_type == AbsSpineEntity.EntityType.CHARA)
            {
                entity.pData.HealAll();
                entity.SetAse();
                entity.pData.isRevival = false;
                entity.pData.SetCoolTimeMax();
                tmp.SetActive(true);
                entity.Revive(false);
            }else
            {
                entity.pData.SetCoolTimeMax();
            }
        }

    }

    /// <summary>
    /// Camera X is subtracted, so the units keep the same screen spot wherever the camera has
    /// scrolled.
    /// </summary>
    public void SetPosAllChara(){
		Vector3 localPos = AutoFocusCamera.GetLocalPosition ();
		foreach(GameObject tmp in charaEntityList){
            AbsSpineEntity entity = tmp.GetComponent<AbsSpineEntity>();
			SetPosition(tmp, -localPos.x + Define.BATTLE_CHARA_POINT_X + Lane.GetLanePos(entity.pData.lane).x, Lane.GetLanePos(entity.pData.lane).y, Lane.GetLanePos(entity.pData.lane).z, true);
		}
    }

    /// <summary>
    /// Places every shown enemy at the same mirrored X, minus camera X and the character start
    /// offset, with only lane Y and Z differing; hidden enemies stay where they are.
    /// </summary>
    public void SetPosAllEnemy(){
		Vector3 localPos = AutoFocusCamera.GetLocalPosition ();
		foreach(GameObject tmp in enemyEntityList){
            if(tmp != null)
            {
                if (tmp.activeInHierarchy)
                {
                    AbsSpineEntity entity = tmp.GetComponent<AbsSpineEntity>();
                    SetPosition(tmp, -localPos.x - Define.BATTLE_CHARA_POINT_X, Lane.GetLanePos(entity.pData.lane).y, Lane.GetLanePos(entity.pData.lane).z, true);
                }
            }
		}
    }

    public bool isPetRevival() {
        if (mPPet == null) {
            return false;
        }
        if (mPPet.isRevival && mPPet.GetRevivalSp() <= mPSp.sp) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A skill is usable when the unit is not being knocked back, its skill flag is ready and the
    /// SP covers GetSkillSp.
    /// </summary>
    public bool IsSkill(int index) {
        if (!charaEntityList[index].GetComponent<AbsSpineEntity>().IsKnockBack() && pCharaList[index].isSkill && pCharaList[index].GetSkillSp() <= mPSp.sp) {
            return true;
        }
        return false;
    }

    public void ShowSkillCutInDirection(int index) {
        StartCoroutine(ShowSkillCutIn(index));
    }

    /// <summary>
    /// Stops game time and the unit's tweens and animation, then shows a copy of the unit in the
    /// cut-in's camera at the matching screen position (camera plus local offset, with the field's
    /// Y added) while the real unit is hidden. When the cut-in reports back, the copy and the
    /// direction are destroyed, the unit resumes, the saved timeScale returns and
    /// skillCutinEndListener gets the index.
    /// </summary>
    IEnumerator ShowSkillCutIn(int index)
    {
        float before_time_scale = Time.timeScale;
        Time.timeScale = 0.0f;

        GameObject chara = charaEntityList[index];
        CharaSpineEntity entity = chara.GetComponent<CharaSpineEntity>();
        iTween.Stop(chara);
        entity.PauseAnimation();
        GameObject direction = CreateGameObject(skillCutinDirection, m_DirectionPanel);
        SkillCutIndirection skillCutin = direction.GetComponent<SkillCutIndirection>();
        skillCutin.Init(entity.pChara.m_chara_id);

        GameObject cloneChara = CreateGameObject(chara, skillCutin.fieldcamera);

        

        float posX = AutoFocusCamera.GetLocalPosition().x + chara.transform.localPosition.x;
        float posY = AutoFocusCamera.GetLocalPosition().y + chara.transform.localPosition.y + battleField.transform.localPosition.y;

        SetPosition(cloneChara, posX, posY, 0, true);

        // Layer 0 is Unity's Default layer.
        cloneChara.layer = 0;
        
        NHSingletonMonoBehaviour<EffectPoolManager>.Instance.ShowSkillEffect(cloneChara);

        chara.SetActive(false);

        SoundManager.Instance.PlaySE(SoundDefine.SE_RUSH_CLEAR);

        skillCutin.listener += () => {
            Destroy(cloneChara);
            Destroy(direction);
            chara.SetActive(true);
            chara.GetComponent<CharaSpineEntity>().ResumeAnimation();

            Time.timeScale = before_time_scale;


            if (skillCutinEndListener != null) {
                skillCutinEndListener(index);
            }
        };

        skillCutin.Show();

        yield return null;
    }

    public void ShowLilyCutInDirection()
    {
        StartCoroutine(ShowLilyCutIn());
    }

    /// <summary>
    /// Unlike the skill cut-in, this leaves Time.timeScale unchanged; the saved value is not
    /// restored anywhere.
    /// </summary>
    IEnumerator ShowLilyCutIn()
    {
        float before_time_scale = Time.timeScale;
        
        GameObject direction = CreateGameObject(lilyCutinDirection, m_DirectionPanel);

        LilyCutIndirection lilyCutin = direction.GetComponent<LilyCutIndirection>();

        lilyCutin.listener += () => {
            Destroy(direction);
            if (lilyCutinEndListener != null)
            {
                lilyCutinEndListener();
            }
        };

        lilyCutin.Show();

        yield return null;
    }

    /// <summary>
    /// Tells the icon buttons whether a skill would reach anyone: heal types check for a heal
    /// target in skill reach, others for an enemy in skill reach.
    /// </summary>
    public bool CheckReachSkill(int index) {
        AbsSpineEntity from = charaEntityList[index].GetComponent<AbsSpineEntity>();
        List<GameObject> targets = null;
        if (from.pData.IsHealType()) {
            targets = ReachChecker.GetHealTarget(charaEntityList);
            if (ReachChecker.CheckHealExists(from, true, targets))
            {
                return true;
            }
        }else
        {
            targets = ReachChecker.GetAttackTarget(from.entity_type, enemyEntityList);

            if (ReachChecker.CheckAttackExists(from, true, targets))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// IsSkill is checked first, then UseSp spends the cost; on success the unit starts its SP
    /// attack, its cool time resets and the buttons and SP label refresh.
    /// </summary>
    public void Skill(int index) {
        if (IsSkill(index)) {
            if (mPSp.UseSp(pCharaList[index].GetSkillSp())) {
                AbsSpineEntity entity = charaEntityList[index].GetComponent<AbsSpineEntity>();
                entity.SpAttack();
                pCharaList[index].ResetCoolTime();
                SetBattleIconButton();
                SetPetIconButton();
                SetBoostSPLabel();

            }
            else
            {
                SoundManager.Instance.PlaySE(SoundDefine.SE_ALERT);
            }
        }
    }

    /// <summary>
    /// One cool-time tick. Shown characters that are alive, not yet ready and not in an SP attack
    /// gain cool time. A shown pet fires its SP attack by itself once CheckLessLifeTime holds. A
    /// hidden, dead pet not yet flagged for revival keeps gaining cool time.
    /// </summary>
    public void AddCoolTime() {
        foreach (GameObject tmp in charaEntityList) {
            AbsSpineEntity entity = tmp.GetComponent<AbsSpineEntity>();
            // GetComponent runs before the active check, and the null check on entity only guards
            // the shown branch.
            if (tmp.activeInHierarchy)
            {
                if (entity != null) {
                    switch (entity.entity_type)
                    {
                        case AbsSpineEntity.EntityType.CHARA:
                            if (!entity.IsDeath() && !entity.pData.isSkill)
                            {
                                if(!entity.IsSPAttack())
                                {
                                    entity.pData.AddCoolTime();
                                }
                            }
                            break;
                        case AbsSpineEntity.EntityType.PET:
                            if (entity.pData.CheckLessLifeTime() && !entity.IsDeath())
                            {
                                if(!entity.IsSPAttack())
                                {
                                    entity.SpAttack();
                                }
                            }
                            break;
                    }
                }
            }else
            {
                if (entity.entity_type == AbsSpineEntity.EntityType.PET && entity.IsDeath())
                {
                    if (!entity.pData.isRevival)
                    {
                        entity.pData.AddCoolTime();
                    }
                }
            }
        }
        foreach (GameObject tmp in enemyEntityList) {
            AbsSpineEntity entity = tmp.GetComponent<AbsSpineEntity>();
            // Only BOSS enemies gain cool time; if the tick makes the skill ready, the SP attack
            // starts in the same call.
            if (entity.entity_type == AbsSpineEntity.EntityType.BOSS && !entity.IsDeath() && !entity.pData.isSkill)
            {
                if(!entity.IsSPAttack())
                {
                    entity.pData.AddCoolTime();

                    if(entity.pData.isSkill)
                    {
                        entity.SpAttack();
                    }
                }
            }
        }

        SetBattleIconButton();
        SetPetIconButton();
    }

    /// <summary>
    /// Ignores null enemies and ones already removed, and returns early while the enemy is in an SP
    /// attack, leaving it in the list. Otherwise it pays this enemy's reward, counts the defeat and
    /// then either ends the rush or checks whether the next group should appear.
    /// </summary>
    public void EraseEnemy(GameObject enemy) {
        if (enemy != null && enemyEntityList.Contains(enemy)) {
            EnemySpineEntity entity = enemy.GetComponent<EnemySpineEntity>();
            if (entity.IsSPAttack())
            {
                return;
            }
            enemyEntityList.Remove(enemy);
            int enemy_id = entity.pEnemy.mRush.id;

            // Each enemy pays quest money divided by total_enemy_num with integer division, and a
            // boss takes the rest. With 1000 money and 7 enemies, six pay 142 each and the boss
            // pays 1000 - 142*6 = 148, so the total is exact when the rush set has one boss.
            int money = (int)pQuest.money / mPRush.total_enemy_num;
            if (entity.entity_type == AbsSpineEntity.EntityType.BOSS) {
                money = (int)pQuest.money - (money * (mPRush.total_enemy_num - 1));
            }
            countJenny += money;
            SetJennyLabel();
            int coinNum = 4;
            NHSingletonMonoBehaviour<EffectPoolManager>.Instance.ShowCoinEffect(enemy.gameObject, coinNum);
            StartCoroutine(PlayCoinSE(0.2f));

            // A treasure is counted when the enemy's treasure_pri is at most the drop's
            // tresure_num and fewer than tresure_num have been counted so far.
            if(entity.pEnemy.mRush.treasure_pri <= DataManager.Instance.tQuestDrop.tresure_num)
            if(countTresure < DataManager.Instance.tQuestDrop.tresure_num)
            {
                countTresure++;
                SetTresureLabel();
                NHSingletonMonoBehaviour<EffectPoolManager>.Instance.ShowTresureEffect(enemy.gameObject, 1);
            }


            Destroy(enemy, 0.2f);

            MRush mRush = entity.pEnemy.mRush;
            RushEnemy rushEnemy = mPRush.GetNowRushEnemy();
            rushEnemy.AddDefeat ();

            if (rushEnemy.CheckAllDefeat ()) {
                // Each cleared rush adds exp divided by total_rush_no. The last rush overwrites
                // the sum with the full quest exp, so 100 exp over 3 rushes gives 33 and 66, then
                // 100.
                int add_exp = (int)pQuest.exp / mPRush.total_rush_no;
                countExp += add_exp;
                if (mPRush.IsLastRush ()) {
                    //最終細数正確に加算
                    countExp = (int)pQuest.exp;
                    if (battleEndListerner != null) {
                        battleEndListerner(true);
                    }
                } else {
                    // SetNextRush runs before rushClearListerner, so GetNowRushEnemy already
                    // returns the next rush when ResetWave builds its enemies.
                    mPRush.SetNextRush ();
                    if (rushClearListerner != null) {
                        rushClearListerner ();
                    }
                }
                return;
            } else {

                // Group conditions are checked only while the next group has not been made.
                if (!rushEnemy.isMakeEnemy)
                {
                    foreach (RushCondition tmp in rushEnemy.nextCondition)
                    {
                        if (tmp.type == RushCondition.ConditionType.A)
                        {
                            // Type A compares the defeated enemy's group and the condition's
                            // group_id with now_group - 1 but reads the defeat count stored under
                            // now_group; the loop stops at the first A condition whose group
                            // matches, whether or not it spawned.
                            int now_group = rushEnemy.now_group - 1;
                            if (mRush.group == now_group && tmp.group_id == now_group)
                            {
                                if (tmp.num <= rushEnemy.defeatCountDic[rushEnemy.now_group])
                                {
                                    SetActiveEnemyGroup();
                                    rushEnemy.AddGroup();
                                }
                                break;
                            }
                        }
                        else if (tmp.type == RushCondition.ConditionType.B)
                        {
                            // Type B spawns when the defeated enemy's mRush.id equals num, and the
                            // first B condition ends the loop either way.
                            if (tmp.num == enemy_id)
                            {
                                SetActiveEnemyGroup();
                                rushEnemy.AddGroup();
                            }
                            break;
                        }
                    }
                }
            }

        }


    }

    /// <summary>
    /// Settles an enemy knocked out of the field: removes it from the list and pays the same money,
    /// treasure and exp as EraseEnemy, but without effects, the SP attack check or group
    /// conditions; it does not destroy the GameObject.
    /// </summary>
    public void EraseEnemyKB(GameObject enemy)
    {
        enemyEntityList.Remove(enemy);

        EnemySpineEntity entity = enemy.GetComponent<EnemySpineEntity>();
        int money = (int)pQuest.money / mPRush.total_enemy_num;
        if (entity.entity_type == AbsSpineEntity.EntityType.BOSS)
        {
            money = (int)pQuest.money - (money * (mPRush.total_enemy_num - 1));
        }
        countJenny += money;
        SetJennyLabel();

        //kbはエフェクトなし

        if (entity.pEnemy.mRush.treasure_pri <= DataManager.Instance.tQuestDrop.tresure_num)
        {
            if (countTresure < DataManager.Instance.tQuestDrop.tresure_num)
            {
                countTresure++;
                SetTresureLabel();
            }
        }

        RushEnemy rushEnemy = mPRush.GetNowRushEnemy();
        rushEnemy.AddDefeat();

        if(rushEnemy.CheckAllDefeat ())
        {
            int add_exp = (int)pQuest.exp / mPRush.total_rush_no;
            countExp += add_exp;
            if (mPRush.IsLastRush ()) {
                //最終細数正確に加算
                countExp = (int)pQuest.exp;
                if (battleEndListerner != null) {
                    battleEndListerner(true);
                }
            } else {
                mPRush.SetNextRush ();
                if (rushClearListerner != null) {
                    rushClearListerner ();
                }
            }
            return;
        }

    }

    /// <summary>
    /// Prepares the field for the next rush. Shown characters that were retreating go to StandBy,
    /// and the others return to their start, are fully healed and have their cool time filled. The
    /// pet does the same with its own rules. Hidden units are left as they are.
    /// </summary>
    public void ResetWave() {
        foreach (GameObject tmp in charaEntityList) {
            if (!tmp.activeInHierarchy) { 

            }else {
                AbsSpineEntity entity = tmp.GetComponent<AbsSpineEntity>();
                if (entity != null) {
                    switch (entity.entity_type) {
                        case AbsSpineEntity.EntityType.CHARA:
                            if (entity.IsRetreat()) {
                                entity.StandBy();
                            }
                            else {
                                SetPosition(tmp, Define.BATTLE_CHARA_POINT_X + Lane.GetLanePos(entity.pData.lane).x, Lane.GetLanePos(entity.pData.lane).y, Lane.GetLanePos(entity.pData.lane).z, true);
                                entity.pData.HealAll();
                                entity.pData.SetCoolTimeMax();
                                entity.SetAse();
                            }
                            break;
                        case AbsSpineEntity.EntityType.PET:
                            if (entity.IsRetreat()) {
                                entity.StandBy();
                                entity.pData.SetCoolTimeMax();
                            }
                            else {
                                Vector3 lanePos = Lane.GetLanePos(entity.pData.lane);
                                SetPosition(tmp, Define.BATTLE_CHARA_POINT_X + lanePos.x, lanePos.y, lanePos.z, true);
                                entity.pData.HealAll();
                            }
                            break;
                    }
                }
            }
        }
        // bonus_sp is granted again at every wave start, then labels and buttons refresh.
        mPSp.AddBonusSp(bonus_sp);
        SetBoostSPLabel();
		SetBattleIconButton ();
		SetPetIconButton ();

        ClearAllKBIcon();

        // The camera and background are reset before the next rush's enemies are created, so the
        // enemies take their positions from the reset camera.
        AutoFocusCamera.ResetPosition ();
        bgEntity.ResetPos();
        StartCoroutine( CreateRushEnemyAsync() );
    }

    /// <summary>
    /// Enemy hits: every targetable character in reach is added as a target before the attack runs.
    /// The buttons refresh afterwards because damage can change revival and skill state. No SP is
    /// gained here.
    /// </summary>
    public void AttackEnemy(GameObject hitChara, bool isSkill) {
        AbsSpineEntity entity = hitChara.GetComponent<AbsSpineEntity>();
        List<GameObject> targets = ReachChecker.GetAttackTarget(entity.entity_type, charaEntityList);
        foreach (GameObject chara in targets) {
            if (chara != null) {
                AbsSpineEntity to = chara.GetComponent<AbsSpineEntity>();
                if (to != null && to.IsCanTarget() && entity.CheckReach(chara, isSkill))
                {
                    entity.AddTarget(chara, isSkill);
                }
            }
        }
        entity.ExecAttack(isSkill);
        SetBattleIconButton();
        SetPetIconButton();
    }

    /// <summary>
    /// Player hits: the same target collection against enemies, then SP grows by one step and the
    /// enemy life bar updates.
    /// </summary>
    public void AttackChara(GameObject hitChara, bool isSkill) {
        AbsSpineEntity entity = hitChara.GetComponent<AbsSpineEntity>();
        List<GameObject> targets = ReachChecker.GetAttackTarget(entity.entity_type, enemyEntityList);
        foreach (GameObject enemy in targets) {
            if (enemy != null) {
                AbsSpineEntity to = enemy.GetComponent<AbsSpineEntity>();
                if (to != null && to.IsCanTarget() && entity.CheckReach(enemy, isSkill))
                {
                    entity.AddTarget(enemy, isSkill);
                }
            }
        }
        entity.ExecAttack(isSkill);
        AddSP();
        SetRestEnemyLifeBar();
    }

    /// <summary>
    /// Heals only CHARA units that are shown, alive, not being knocked back and below max life, so
    /// the pet is never healed here. Every heal, even with no target, also adds SP.
    /// </summary>
    public void HealChara(GameObject healerChara, bool isSkill) {
        AbsSpineEntity entity = healerChara.GetComponent<AbsSpineEntity>();
        List<GameObject> targets = ReachChecker.GetHealTarget(charaEntityList);
        foreach (GameObject chara in targets) {
            if (chara.activeInHierarchy) {
                AbsSpineEntity to = chara.GetComponent<AbsSpineEntity>();
                if (to != null && to.entity_type == AbsSpineEntity.EntityType.CHARA) {
                    if (to.IsDeath())
                    {
                        continue;
                    }
                    if (to.IsKnockBack())
                    {
                        continue;
                    }
                    if (to.pData.life == to.pData.maxLife)
                    {
                        continue;
                    }
                    if (entity.CheckHealReach (chara, isSkill)) {
                        entity.AddTarget(chara, isSkill);
                    }
                }
            }
        }
        entity.ExecHeal(isSkill);
        SetBattleIconButton();
        SetPetIconButton();
        AddSP();
    }

    public void AddSP() {
        mPSp.AddSp();
        SetBoostSPLabel();
    }

    public void LevelUpSP() {
        mPSp.LevelUp();
        spButton.LvUp(mPSp);
    }

    public void SetBoostSPLabel() {
        spButton.SetBoostSPLabel(mPSp);
    }

    /// <summary>
    /// The pet button shows as live only while the pet object exists and is active.
    /// </summary>
    public void SetPetIconButton() {
        bool petLive = false;
        if(petObject != null)
        {
            petLive = petObject.activeInHierarchy;
        }
        petIconButton.SetChara(mPPet, mPSp.sp, petLive, isPetRevival());
    }

    /// <summary>
    /// The last button is kept for the friend. With 6 buttons and [a, b, c, friend], buttons 0 to 2
    /// get a to c; at i = 3 the friend goes to button 5 and, with fewer than 6 entries, button 3
    /// shows no character; button 4 shows no character; at i = 5 the friend's button is skipped so
    /// it is not cleared. Before mPSp exists, every button gets 0 SP and no skill reach.
    /// </summary>
    public void SetBattleIconButton() {
        
        int friendIndex = battleIconButtonList.Count - 1;
        bool isFriendExists = false;

        for (var i = 0; i < battleIconButtonList.Count; i++)
        {

            BattleIconButton battleIconButton = null;
            //キャラがいる
            if (pCharaList.Count > i)
            {
                //フレンド
                if (pCharaList[i].isFriend)
                {
                    isFriendExists = true;
                    battleIconButton = battleIconButtonList[friendIndex];
                    battleIconButton.index = friendIndex;

                    //キャラが５人以下の場合のみ５人目にノーチャラを表示
                    if (pCharaList.Count < 6)
                    {
                        battleIconButtonList[i].index = i;
                        battleIconButtonList[i].SetNoChara();
                    }
                }
                else
                {
                    battleIconButton = battleIconButtonList[i];
                    battleIconButton.index = i;
                }
                if (mPSp != null)
                {
                    battleIconButton.SetChara(pCharaList[i], mPSp.sp, CheckReachSkill(i));
                }
                else
                {
                    battleIconButton.SetChara(pCharaList[i], 0, false);
                }

            }
            //キャラがいない
            else
            {
                if(i == friendIndex && isFriendExists)
                {
                    continue;
                }
                battleIconButton = battleIconButtonList[i];
                battleIconButton.index = i;
                battleIconButton.SetNoChara();
            }

        }
	}

    public void SetRushLabel(){
    	rushLabel.text = mPRush.GetNowRushMess ();
    }

    protected void SetRestEnemyLabel(){
    	restEnemyLabel.text = mPRush.GetRestEnemyMess ();
    }

    /// <summary>
    /// Fills the bar with remaining enemy life over the rush's total life; hidden enemies still
    /// count and defeated ones, already removed, do not. 300 life left of 1200 fills 0.25.
    /// </summary>
    public void SetRestEnemyLifeBar() {
        float rest = 0f;
        int restMax = 0;
        foreach (GameObject tmp in enemyEntityList) {
            if (tmp != null) {
                AbsSpineEntity entity = tmp.GetComponent<AbsSpineEntity>();
                restMax += entity.pData.life;
            }
        }
        rest = (float)restMax / (float)mPRush.GetRushAllLife();

        restEnemyBar.fillAmount = rest;
    }

    public void CountTime() {
        // Time.deltaTime is scaled, so fast-forward speeds the clock up and the cut-in pause at
        // timeScale 0 stops it.
        countTime += Time.deltaTime;
        SyncTimeLabel();
    }

    /// <summary>
    /// Formats as mm:ss and shows 59:59 from 60 minutes on; 125.7 seconds shows "02:05".
    /// </summary>
    private void SyncTimeLabel() {
        int minute = (int)(countTime / 60f);
        int second = (int)(countTime % 60f);

        if (minute >= 60) {
            minute = 59;
            second = 59;
        }

        String strMinute = minute.ToString("D2");
        String strSecond = second.ToString("D2");

        timeLabel.text = strMinute + ":" + strSecond;
    }

    private void SetJennyLabel() {
        jennyLabel.text = "x" + countJenny.ToString();
    }

    private void SetTresureLabel() {
        tresureLabel.text = "x" + countTresure.ToString();
    }

    public void SetDashSprite() {
        // Any timeScale above 1 counts as dash and shows "dash2"; the button's background is
        // locked to the same sprite.
        if (Time.timeScale > 1) {
            dashSprite.spriteName = "dash2";
        }
        else {
            dashSprite.spriteName = "dash";
        }
        dashSprite.GetComponentInParent<UIButton>().LockBackgroundSprite (dashSprite.spriteName);
    }

    /// <summary>
    /// Reports the quest id with the accumulated time (whole seconds), money, exp and treasure
    /// count.
    /// </summary>
    public System.Collections.Hashtable GetRequestParam(){

		System.Collections.Hashtable pram = new System.Collections.Hashtable ();
		pram.Add ("m_quest_id", pQuest.m_quest_id);
		pram.Add ("time", (int)countTime);
		pram.Add ("money", countJenny);
		pram.Add ("exp", countExp);
		pram.Add ("tresure", countTresure);
		return pram;
	}

    /// <summary>
    /// A win reports the full quest money and exp; a loss reports only what was earned so far.
    /// Treasure, clear time and the user snapshot are reported either way.
    /// </summary>
    public Result GetQuestResult(bool isWin)
    {
        Result result = new Result();
        result.isWin = isWin;
        string diff_level = string.Empty;
        // A diff_type outside 1 to 3 leaves diff_level empty, so the name ends in "[]".
        switch (pQuest.diff_type)
        {
            case 1:
                diff_level = "Easy";
                break;
            case 2:
                diff_level = "Normal";
                break;
            case 3:
                diff_level = "Hard";
                break;
        }
        result.questName = pQuest.title + "  ";
        if (pQuest.area_num > 0)
        {
            result.questName += Define.STR_QUEST_AREA_NAME + pQuest.area_num + "[" + diff_level + "]";
        }
        else
        {
            result.questName += "[" + diff_level + "]";
        }

        result.clearTime = (int)countTime;
        if (isWin)
        {
            result.money = (int)pQuest.money;
            result.exp = (int)pQuest.exp;
        }else
        {
            result.money = countJenny;
            result.exp = countExp;
        }

        result.tresureCnt = countTresure;
        result.lvPer = 100;
        result.rank = 1;
        result.before_user_level = before_level;
        result.before_user_exp = before_exp;
        result.before_user_need_exp = before_need_exp;

        result.pQuest = pQuest;

        return result;
    }

    /// <summary>
    /// Destroys every icon under both icon points; kbIconDic still holds the destroyed objects,
    /// which Unity's == null then treats as null.
    /// </summary>
    public void ClearAllKBIcon()
    {
        foreach (Transform tmp in kbPIconPoint.transform)
        {
            Destroy(tmp.gameObject);
        }
        foreach (Transform tmp in kbEIconPoint.transform)
        {
            Destroy(tmp.gameObject);
        }
    }

    /// <summary>
    /// After the pet's skill, the pet dies through SkillToDeath only if enemies remain; if the rush
    /// is already cleared it stays.
    /// </summary>
    public void OnPetSkillEnd(GameObject pet)
    {
        SoundManager.Instance.PlaySE(SoundDefine.SE_SUMMON_DEAD, true);

        //ペットつかったときにすべて敵が倒している時の処理
        RushEnemy rushEnemy = mPRush.GetNowRushEnemy();
        if (rushEnemy.CheckAllDefeat()) { }else{
            pet.GetComponent<PetSpineEntity>().SkillToDeath();
        }
    }

    public bool IsAllDefeat()
    {
        RushEnemy rushEnemy = mPRush.GetNowRushEnemy();
        if (rushEnemy.CheckAllDefeat())
        {
            return true;
        }else
        {
            return false;
        }
    }

    /// <summary>
    /// The pet counts as one more lane slot, so five characters and a pet give 6.
    /// </summary>
    public int GetUnitMax()
    {
        if (mPPet != null)
        {
            return pCharaList.Count + 1;
        }else
        {
            return pCharaList.Count;
        }
    }

    /// <summary>
    /// Delays the money drop sound by scaled seconds, so it lands after the coin effect starts.
    /// </summary>
    IEnumerator PlayCoinSE(float sec)
    {
        yield return new WaitForSeconds(sec);

        SoundManager.Instance.PlaySE(SoundDefine.SE_MONEY_DROP, true);
    }

}
