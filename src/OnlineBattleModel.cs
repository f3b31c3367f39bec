/*
 * Runs a two-player networked battle on top of QuestBattleModel. The local deck fills pCharaList
 * and charaEntityList, and the opponent's data fills otherPCharaList and enemyEntityList, mirrored
 * on one field. Photon RPCs sent through m_photonView carry retreats, knockbacks, damage, heals,
 * parameter snapshots, pet skills, the timer and the result. Units are addressed by their index in
 * the sender's charaEntityList and looked up in the receiver's enemyEntityList, so both clients
 * must build these lists in the same order. When isAloneby is set, network sends are skipped and
 * attacks and heals resolve locally. Init must run after Awake, because it relies on the
 * PhotonView and direction panel found there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class OnlineBattleModel : QuestBattleModel
{
	/// <summary>
	/// Filled in Init with the local user's name.
	/// </summary>
	public UILabel myNameLabel;

	/// <summary>
	/// Filled in Init with the opponent's name from DataManager.otherDto.
	/// </summary>
	public UILabel otherNameLabel;

	/// <summary>
	/// Created by CreateOtherPet. Incoming RPCs whose "type" is PET are routed to this object
	/// instead of to an index in enemyEntityList.
	/// </summary>
	private GameObject otherPetObject;

	/// <summary>
	/// Built in SetPCharaList from otherDto.otherTPet. When null, no opponent pet is created and
	/// GetOtherUnitMax counts only the units.
	/// </summary>
	private PPet otherPPet;

	/// <summary>
	/// CreateOtherChara appends to enemyEntityList in this list's order, so RevivalOther can use
	/// one index for both.
	/// </summary>
	private List<PChara> otherPCharaList = new List<PChara>();

	/// <summary>
	/// Looked up in Awake when not assigned in the inspector. Every RPC and isMine goes through it.
	/// </summary>
	private PhotonView m_photonView;

	/// <summary>
	/// Start direction created in Awake. ShowQuestStart messages it and destroys it 2.7 seconds
	/// later.
	/// </summary>
	public GameObject bsDirection;

    /// <summary>
    /// Offline switch: when true, no RPC is sent, attacks and heals are executed locally, and
    /// KnockBackChara also handles opponent units.
    /// </summary>
    public bool isAloneby;

    /// <summary>
    /// Dirty flag, set whenever an incoming RPC or a local heal changes unit state. SyncParam sends
    /// a full snapshot only while it is set, then clears it.
    /// </summary>
    public bool isUpdate;

    /// <summary>
    /// Parent for every direction effect; found by name in Awake, so a scene object with that name
    /// must exist.
    /// </summary>
    private GameObject m_DirectionPanel;

    /// <summary>
    /// Latch making SendResult act once; the bounce-back from the other client is ignored through
    /// it.
    /// </summary>
    private bool isResult;

    /// <summary>
    /// Seconds left in the match, starting at 120 (shown as "02:00"). CountTime lowers it, and
    /// SyncTimeLabel only ever lowers it further.
    /// </summary>
    private float count_down_time = 120f;


    public delegate void BattleStartListener();
	/// <summary>
	/// Raised at the end of ShowQuestStart, about 8.3 seconds after the coroutine starts.
	/// </summary>
	public event BattleStartListener battleStartListerner;

	public delegate void WaveClearListener();
	public event WaveClearListener waveClearListerner;

	public delegate void BattleEndListener();
	public event BattleEndListener battleEndListerner;

    public delegate void ShowResultListener(OnlineBattleResult result);
    /// <summary>
    /// Receives the OnlineBattleResult that SendResult builds from both sides' entities and pets.
    /// </summary>
    public event ShowResultListener showResultListener;

    public delegate void SkillCutinEndListener(int index);
    /// <summary>
    /// Invoked with the unit's index after its skill cut-in has finished and its animation has
    /// resumed.
    /// </summary>
    public event SkillCutinEndListener skillCutinEndListener;

	public delegate void BattleTimeOutListener();
	public event BattleTimeOutListener battleTimeOutListerner;

	void Awake()
	{
		// The tap button starts disabled.
		tapButton.isEnabled = false;

		if (m_photonView == null)
        {
            m_photonView = GetComponent<PhotonView>();
        }

       m_DirectionPanel = GameObject.Find("DirectionPanel");

        // Created here so it is on screen before ShowQuestStart sends it "OnlineBattleStart".
        bsDirection = CreateGameObject(battleStartDirection, m_DirectionPanel);
    }

	public void Init()
	{
		// SetPCharaList must run first: it fills both data lists and adds up bonus_sp, which the
		// PSp built below starts from.
		SetPCharaList();
		// Runs while mPSp is still null, so SetBattleIconButton takes its no-SP branch and does
		// not query reach on entities that do not exist yet.
		SetBattleIconButton();

		foreach (PChara pChara in pCharaList) {
			// The position in pCharaList becomes the lane slot passed to CreateChara.
			int index = pCharaList.IndexOf(pChara);
			CreateChara(index, pChara);
		}

		foreach (PChara pChara in otherPCharaList) {
			int index = otherPCharaList.IndexOf(pChara);
			CreateOtherChara(index, pChara);
		}

        mPSp = new PSp(bonus_sp);
        if (mPPet != null) {
			// The pet gets the slot after the last unit; for example, three units give index 3.
			// Its object is appended to charaEntityList after the units, so its list index lines
			// up with the opponent's pet on the other client.
			CreatePet(pCharaList.Count, mPPet);
            // The pet button is drawn in the not-called state, with revival availability computed
            // from the fresh SP pool.
            petIconButton.SetChara(mPPet, mPSp.sp, false, isPetRevival());
            petIconButton.SetMask(mPPet.GetCoolTimeDeltaPer());
        } else {
            petIconButton.SetNoChara();
        }
        if (otherPPet != null) {
			CreateOtherPet(otherPCharaList.Count, otherPPet);
		}

        SetBoostSPLabel();

		// Draws the starting time before any CountTime call.
		SyncTimeLabel(count_down_time);
        myNameLabel.text = DataManager.Instance.GetTUser().name;
		otherNameLabel.text = DataManager.Instance.otherDto.otherTUser.name;
	}

	public void SetPCharaList()
    {
		// Both lists are cleared, so calling this again does not duplicate units.
		pCharaList.Clear();
		otherPCharaList.Clear();

		// The deck number comes from PlayerPrefs. Its id list may contain 0 for empty slots, which
		// the check below skips, so pCharaList is compacted: ids [5, 0, 7] give two entries at
		// indexes 0 and 1.
		int deckNo = PlayerPrefsUtil.LoadInt(Define.PREFS_KEY_DECK_NO);
        List<ulong> tCharaIdList = DataManager.Instance.GetTCharaIdList(deckNo);
		foreach (ulong tCharaId in tCharaIdList) {
			if (tCharaId > 0)
			{
				TChara tChara = DataManager.Instance.GetTChara(tCharaId);
				PChara pChara = new PChara(tChara);
                // Normal and skill attack both go through GetBattleAtk, and the opponent's units
                // below get the same conversion, so both sides are scaled alike.
                pChara.atk = StatusChangeUtil.GetBattleAtk(pChara.atk);
                pChara.pSkill.atk = StatusChangeUtil.GetBattleAtk(pChara.pSkill.atk);

                pCharaList.Add(pChara);

                // Each unit's bonus_sp is added to the model's total, which Init hands to the PSp.
                this.bonus_sp += pChara.bonus_sp;
			}
		}

        TPet tPet = DataManager.Instance.GetNowTPet();
		if (tPet != null) {
			mPPet = new PPet(tPet);
            mPPet.atk = StatusChangeUtil.GetBattleAtk(mPPet.atk);
            mPPet.pSkill.atk = StatusChangeUtil.GetBattleAtk(mPPet.pSkill.atk);
        }

		// Null entries in the opponent list are skipped, so the opponent's list is compacted the
		// same way as the local one.
		foreach(TChara otherTChara in DataManager.Instance.otherDto.otherTCharaList)
		{
			if (otherTChara != null)
			{
                var pChara = new PChara(otherTChara);
                //ステータス変更
                pChara.atk = StatusChangeUtil.GetBattleAtk(pChara.atk);
                pChara.pSkill.atk = StatusChangeUtil.GetBattleAtk(pChara.pSkill.atk);
                otherPCharaList.Add(pChara);
			}
		}

		TPet otherTPet = DataManager.Instance.otherDto.otherTPet;
        if (otherTPet != null)
        {
			otherPPet = new PPet(otherTPet);
            //ステータス変更
            otherPPet.atk = StatusChangeUtil.GetBattleAtk(otherPPet.atk);
            otherPPet.pSkill.atk = StatusChangeUtil.GetBattleAtk(otherPPet.pSkill.atk);
        }
    }

	public void CreateChara(int index, PChara pChara)
    {
		// The lane depends on the slot index and the local unit count from GetUnitMax.
		pChara.lane = Lane.GetLane(index, GetUnitMax());
        GameObject charaGameObject = CreateGameObject(charaSpineEntity, battleField);
        CharaSpineEntity charaEntity = charaGameObject.GetComponent<CharaSpineEntity>();
        charaEntity.effectSpineEntity = this.effectSpineEntity;
        // The spine prefab name is "chara_" plus the id padded to four digits; for example, id 12
        // becomes "chara_0012".
        string prefab = "chara_" + pChara.m_chara_id.ToString("D4");
        charaEntity.CreateSpineGameObject(prefab, 0.45f, "1_normal", Define.MOTIONS[0]);
        charaEntity.Init(pChara);

        // Each entity event is routed back into this model, so hits, heals, deaths, revivals and
        // knockbacks are resolved and synced here, not in the entity.
        charaEntity.hitListener += delegate (GameObject hitChara, bool isSkill) {
            this.AttackChara(hitChara, isSkill);
        };

        charaEntity.healListener += delegate (GameObject healerChara, bool isSkill) {
            this.HealChara(healerChara, isSkill);
        };

        charaEntity.deathListener += delegate (GameObject deathChara) {
            this.RetreatChara(deathChara);
        };

        charaEntity.revivalListener += delegate (GameObject revChara) {
            this.SetRevivalChara(revChara);
        };

        charaEntity.kbListener += delegate (GameObject kbChara, int kb_interval) {
            this.KnockBackChara(kbChara, kb_interval, false);
        };

        charaEntity.kbOutListener += delegate (GameObject kbChara, int kb_interval) {
            this.KnockBackChara(kbChara, kb_interval, true);
        };

        Vector3 spot = Lane.GetLanePos(pChara.lane);
        // The lane's x offset is added to the local start point, so higher lanes stand further
        // right of BATTLE_ONLINE_CHARA_POINT_X.
        SetPosition(charaGameObject, Define.BATTLE_ONLINE_CHARA_POINT_X + spot.x, spot.y, spot.z, true);
        // The name is the key into kbIconDic, so it must be unique. Lane 0 gives "Chara_Lane1",
        // which cannot clash with the "Other_Lane" names.
        charaGameObject.name = "Chara_Lane" + (pChara.lane + 1).ToString();
        charaEntityList.Add(charaGameObject);
    }

	public void CreateOtherChara(int index, PChara pChara)
	{
		pChara.lane = Lane.GetLane(index, GetOtherUnitMax());
		GameObject charaGameObject = CreateGameObject(charaSpineEntity, battleField);
		CharaSpineEntity charaEntity = charaGameObject.GetComponent<CharaSpineEntity>();
		charaEntity.effectSpineEntity = this.effectSpineEntity;
		string prefab = "chara_" + pChara.m_chara_id.ToString("D4");
		charaEntity.CreateSpineGameObject(prefab, 0.45f, "1_normal", Define.MOTIONS[0]);

		Vector3 scale = charaGameObject.transform.localScale;
		// The x scale is negated so the opponent's unit is mirrored and faces the other way.
		this.SetScale(charaGameObject, -1f, scale.y, scale.z);
		charaEntity.Init(pChara);

		// Set after Init. KnockBackChara, AttackChara, HealChara and the hit effects all branch on
		// this flag.
		charaEntity.isOther = true;

		charaEntity.hitListener += delegate (GameObject hitChara, bool isSkill) {
			this.AttackChara(hitChara, isSkill);
		};

		charaEntity.healListener += delegate (GameObject healerChara, bool isSkill) {
			this.HealChara(healerChara, isSkill);
		};

		charaEntity.deathListener += delegate (GameObject deathChara) {
			this.RetreatChara(deathChara);
		};

		charaEntity.revivalListener += delegate (GameObject revChara) {
            this.SetRevivalChara(revChara);
		};

		charaEntity.kbListener += delegate (GameObject kbChara, int kb_interval) {
			this.KnockBackChara(kbChara, kb_interval, false);
		};

		charaEntity.kbOutListener += delegate (GameObject kbChara, int kb_interval) {
			this.KnockBackChara(kbChara, kb_interval, true);
		};

		Vector3 spot = Lane.GetLanePos(pChara.lane);
        // The lane's x offset is subtracted from the opponent start point, mirroring the local
        // layout around the field.
        SetPosition(charaGameObject, Define.BATTLE_ONLINE_OTHER_POINT_X - spot.x, spot.y, spot.z, true);

        charaGameObject.name = "Other_Lane" + (pChara.lane + 1).ToString();
        // Appended in the same order the opponent's client appends to its charaEntityList, which
        // the index-based RPCs depend on.
        enemyEntityList.Add(charaGameObject);
    }

    public void CreatePet(int index, PPet pPet)
    {
		SoundManager.Instance.PlaySE(SoundDefine.SE_SUMMON_DEAD, true);

        // The pet lane comes from GetLanePet with the unit count, not from the index argument.
        pPet.lane = Lane.GetLanePet(GetUnitMax());
        this.petObject = CreateGameObject(petSpineEntity, battleField);
        PetSpineEntity petEntity = this.petObject.GetComponent<PetSpineEntity>();
        // When the pet's skill ends, OnPetSkillEndOnline checks for a win before letting the pet
        // die.
        petEntity.skillEndListener += delegate (GameObject revChara)
        {
            this.OnPetSkillEndOnline(revChara);
        };
        petEntity.effectSpineEntity = this.effectSpineEntity;
        // Pets use "enemy_" prefabs with their own four-digit prefab number, scaled by the pet's
        // base_size instead of the fixed 0.45.
        string prefab = "enemy_" + pPet.prefab.ToString("D4");
        float defaultBaseSize = pPet.base_size;
		petEntity.CreateSpineGameObject(prefab, defaultBaseSize, "1_normal", Define.MOTIONS[0]);

        petEntity.Init(pPet);
        petEntity.hitListener += delegate (GameObject hitChara, bool isSkill) {
			this.AttackChara(hitChara, isSkill);
        };

        petEntity.healListener += delegate (GameObject healerChara, bool isSkill) {
            this.HealChara(healerChara, isSkill);
        };

        petEntity.deathListener += delegate (GameObject deathChara) {
            this.RetreatChara(deathChara);
        };

        petEntity.revivalListener += delegate (GameObject revChara) {
            this.SetRevivalChara(revChara);
        };

        Vector3 spot = Lane.GetLanePos(pPet.lane);
		SetPosition(this.petObject, Define.BATTLE_CHARA_POINT_X + spot.x, spot.y, spot.z, true);

        this.petObject.name = "Pet_Lane" + (pPet.lane + 1).ToString();
        // The pet joins charaEntityList after the units, so CheckReach, AddCoolTime and the result
        // see it like any unit.
        this.charaEntityList.Add(this.petObject);

        // The pet is left in stand-by; RevivalPet later calls SetActive(true) on it.
        petEntity.StandBy();

        //ペットのスキルゲージ最大
        petEntity.pPet.SetCoolTimeDeltaMax();
    }

	public void CreateOtherPet(int index, PPet pPet)
	{
		// The lane count includes the opponent pet slot via GetOtherUnitMax.
		pPet.lane = Lane.GetLanePet(GetOtherUnitMax());
		this.otherPetObject = CreateGameObject(petSpineEntity, battleField);
		PetSpineEntity petEntity = this.otherPetObject.GetComponent<PetSpineEntity>();
		petEntity.skillEndListener += delegate (GameObject revChara) {
			this.OnPetSkillEndOnline(revChara);
		};
		petEntity.effectSpineEntity = this.effectSpineEntity;
		string prefab = "enemy_" + pPet.prefab.ToString("D4");
		float defaultBaseSize = pPet.base_size;
		petEntity.CreateSpineGameObject(prefab, defaultBaseSize, "1_normal", Define.MOTIONS[0]);

        Vector3 scale = otherPetObject.transform.localScale;
        // Mirrored like CreateOtherChara does for opponent units.
        SetScale(otherPetObject, -1f, scale.y, scale.z);

		petEntity.Init(pPet);

		petEntity.isOther = true;

		petEntity.hitListener += delegate (GameObject hitChara, bool isSkill) {
			this.AttackChara(hitChara, isSkill);
		};

		petEntity.healListener += delegate (GameObject healerChara, bool isSkill) {
			this.HealChara(healerChara, isSkill);
		};

		petEntity.deathListener += delegate (GameObject deathChara) {
			this.RetreatChara(deathChara);
		};

		petEntity.revivalListener += delegate (GameObject revChara) {
			this.SetRevivalChara(revChara);
		};

		Vector3 spot = Lane.GetLanePos(pPet.lane);
		// The opponent pet is placed at the fixed opponent x, using only the lane's y and z.
		SetPosition(this.otherPetObject, Define.BATTLE_ONLINE_OTHER_POINT_X, spot.y, spot.z, true);

		this.otherPetObject.name = "Pet_Other_Lane" + (pPet.lane + 1).ToString();
		this.enemyEntityList.Add(this.otherPetObject);

		petEntity.StandBy();

		//ペットのスキルゲージ最大
        petEntity.pPet.SetCoolTimeDeltaMax();
    }

    //デバッグ用メソッド
    public GameObject GetChara(int index)
    {
        // testType 0 reads testCharaList; any other value reads testEnemyList.
        if (testType == 0)
        {
            return testCharaList[index];
        }
        else
        {
            return testEnemyList[index];
        }
    }

    //デバッグ用メソッド
    public void ChangeActiveChara(int index)
    {
        GameObject charaEntity = GetChara(index);
        // Toggles the object using its current hierarchy activity.
        charaEntity.SetActive(!charaEntity.activeInHierarchy);
    }

    //デバック用メソッド
    public void ChangeTestType()
    {
        // Any value other than 0 becomes 0, so after one call testType is always 0 or 1.
        testType = (testType == 0) ? 1 : 0;
    }

    public void ShowQuestStartDirection()
    {
        this.StartCoroutine(this.ShowQuestStart());
    }

    /// <summary>
    /// Sequence: wait 3.5 s, play and schedule removal of the start direction, start the BGM, wait
    /// 1.8 s, show the rush-start effect for 3 s, wait it out, then raise battleStartListerner. In
    /// total the listener fires 3.5 + 1.8 + 3 = 8.3 s after the start.
    /// </summary>
    private IEnumerator ShowQuestStart()
    {
        yield return new WaitForSeconds(3.5f);

        float direction_time = 2.7f;
        bsDirection.SendMessage("OnlineBattleStart");
        // Destroy is delayed 2.7 s so the direction's animation can play out after the message.
        Destroy(bsDirection, direction_time);

        SoundManager.Instance.PlayBGMOneShot(SoundDefine.BGM_IN_BATTLE);

        yield return new WaitForSeconds(1.8f);

        direction_time = 3f;
        // tmpDirection is shared with ShowWaveClear; each coroutine schedules its own Destroy, so
        // overlapping runs only overwrite the reference.
        tmpDirection = CreateGameObject(rushStartAEDirection, m_DirectionPanel);
        Destroy(tmpDirection, direction_time);

        yield return new WaitForSeconds(direction_time);
        if (this.battleStartListerner != null){
            this.battleStartListerner();
        }
    }

    public void ShowWaveClearDirection()
    {
        this.StartCoroutine(this.ShowWaveClear());
    }

    /// <summary>
    /// Waits 1 s, stops local units, shows the clear effect and sound for 2 s, then calls
    /// ResetWave, about 3 s in total.
    /// </summary>
    private IEnumerator ShowWaveClear()
    {
        yield return new WaitForSeconds(1f);

        StopMotion();

        float direction_time = 2f;
        tmpDirection = CreateGameObject(rushClearAEDirection, m_DirectionPanel);
        Destroy(this.tmpDirection, direction_time);

        SoundManager.Instance.PlaySE(SoundDefine.SE_RUSH_CLEAR);

        yield return new WaitForSeconds(direction_time);

        ResetWave();
    }

    public void StartMotion()
    {
    }

    public void StopMotion()
    {
        // Only active local units get "Wait"; opponent units are not touched.
        foreach (GameObject charaEntity in charaEntityList)
        {
            if (charaEntity.activeInHierarchy)
            {
                charaEntity.SendMessage("Wait");
            }
        }
    }

    /// <summary>
    /// Per-frame AI for both sides. The first loop drives local units against enemyEntityList, and
    /// the second mirrors it for opponent units against charaEntityList. A unit that can act either
    /// attacks or heals, waits, or runs forward, in that order of priority.
    /// </summary>
    public void CheckReach()
    {
        foreach (GameObject charaEntity in charaEntityList)
        {
            bool is_attack = false;
            AbsSpineEntity entity = charaEntity.GetComponent<AbsSpineEntity>();
            if (entity != null && entity.IsCanAttackMotionForReach())
            {
                // 回復
                if (entity.pData.kind == Define.CHARA_KIND_HEAL)
                {
                    // Healers look only at the local front-most unit, not at every ally.
                    GameObject target = this.GetVanguardChara();
                    if (!target.activeInHierarchy)
                    {
                        // An inactive front unit ends this healer's turn, including the movement
                        // checks below.
                        continue;
                    }
                    AbsSpineEntity targetEntity = target.GetComponent<AbsSpineEntity>();
                    if (targetEntity != null)
                    {
                        if (targetEntity.IsDeath())
                        {
                            continue;
                        }
                        // A healer out of heal reach falls through to the movement checks, so it
                        // walks toward the front unit.
                        if (entity.CheckHealReach(target, false))
                        {
                            // In reach but without any heal target, the healer waits instead of
                            // running past the front line.
                            if (ReachChecker.CheckHealExists(entity, false, this.charaEntityList))
                            {
                                entity.Attack();
                                is_attack = true;
                                continue;
                            }
                            else
                            {
                                if (entity.IsWait())
                                {
                                    continue;
                                }
                                entity.Wait();
                                continue;
                            }
                        }
                    }
                }
                else if (entity.pData.kind != Define.CHARA_KIND_HEAL)
                {
                    // CHARA is passed as the attacker type for every non-healer here, whatever its
                    // real entity type.
                    List<GameObject> targetList = ReachChecker.GetAttackTarget(AbsSpineEntity.EntityType.CHARA, this.enemyEntityList);
                    foreach (GameObject target in targetList)
                    {
                        if (target != null)
                        {
                            if (!target.activeInHierarchy)
                            {
                                continue;
                            }
                            AbsSpineEntity targetEntity = target.GetComponent<AbsSpineEntity>();
                            if (targetEntity.IsCanTarget() && entity.CheckReach(target, false))
                            {
                                entity.Attack();
                                is_attack = true;
                                // Only the first suitable target in list order triggers the
                                // attack; the entity picks its actual targets later in
                                // AttackChara.
                                break;
                            }
                        }
                    }
                }
                // A unit in its attack or attack-wait state keeps its place, which also covers a
                // unit that just called Attack.
                if (entity.IsAttack())
                {
                    continue;
                }
                if (entity.IsAttackWait())
                {
                    continue;
                }
                // isCharaMoveLimit comes from LoopBG. Once set, units at or past
                // BATTLE_RIGHT_LIMIT stop and wait instead of running.
                if (isCharaMoveLimit)
                {
                    if (charaEntity.transform.localPosition.x >= Define.BATTLE_RIGHT_LIMIT)
                    {
                        if (entity.state == SpineGameObject.MOTION_STATE.WAIT)
                        {
                            continue;
                        }
                        entity.Wait();
                        continue;
                    }
                }
                // Run is called only on a state change, so a unit already running is not restarted
                // each frame.
                if (entity.state != SpineGameObject.MOTION_STATE.RUN)
                {
                    entity.Run();
                }
            }
        }
        foreach (GameObject charaEntity in enemyEntityList)
        {
            bool is_attack = false;
            AbsSpineEntity entity = charaEntity.GetComponent<AbsSpineEntity>();
            if (entity != null && entity.IsCanAttackMotionForReach())
            {
                if (entity.pData.kind == Define.CHARA_KIND_HEAL)
                {
                    // Opponent healers support the opponent's front unit, which is the active one
                    // with the smallest x.
                    GameObject target = this.GetVanguardOtherChara();
                    if (!target.activeInHierarchy)
                    {
                        continue;
                    }
                    AbsSpineEntity targetEntity = target.GetComponent<AbsSpineEntity>();
                    if (targetEntity != null)
                    {
                        if (targetEntity.IsDeath())
                        {
                            continue;
                        }
                        if (entity.CheckHealReach(target, false))
                        {
                            if (ReachChecker.CheckHealExists(entity, false, this.enemyEntityList))
                            {
                                entity.Attack();
                                is_attack = true;
                                continue;
                            }
                            else
                            {
                                if (entity.IsWait())
                                {
                                    continue;
                                }
                                entity.Wait();
                                continue;
                            }
                        }
                    }
                }
                else if (entity.pData.kind != Define.CHARA_KIND_HEAL)
                {
                    // Opponent attackers pick targets from the local units.
                    List<GameObject> targetList = ReachChecker.GetAttackTarget(AbsSpineEntity.EntityType.CHARA, this.charaEntityList);
                    foreach (GameObject target in targetList)
                    {
                        if (target != null)
                        {
                            if (!target.activeInHierarchy)
                            {
                                continue;
                            }
                            AbsSpineEntity targetEntity = target.GetComponent<AbsSpineEntity>();
                            if (targetEntity.IsCanTarget() && entity.CheckReach(target, false))
                            {
                                entity.Attack();
                                is_attack = true;
                                break;
                            }
                        }
                    }
                }
                if (entity.IsAttack())
                {
                    continue;
                }
                if (entity.IsAttackWait())
                {
                    continue;
                }
                // The opponent loop uses the same movement-stop flag and right limit as the local
                // loop.
                if (isCharaMoveLimit)
                {
                    if (charaEntity.transform.localPosition.x >= Define.BATTLE_RIGHT_LIMIT)
                    {
                        if (entity.state == SpineGameObject.MOTION_STATE.WAIT)
                        {
                            continue;
                        }
                        entity.Wait();
                        continue;
                    }
                }
                if (entity.state != SpineGameObject.MOTION_STATE.RUN)
                {
                    entity.Run();
                }
            }
        }
    }

	/// <summary>
	/// Returns the active local unit with the largest local x. Ties keep the earlier entry because
	/// the comparison is strict, and the result is null when none is active. For example, with x =
	/// 10, 40 and 25, the unit at 40 is returned.
	/// </summary>
	public GameObject GetVanguardChara()
    {
        GameObject vanguardChara = null;
        foreach (GameObject charaEntity in this.charaEntityList)
        {
            if (!charaEntity.activeInHierarchy)
            {
                continue;
            }
			if (vanguardChara == null)
            {
                vanguardChara = charaEntity;
            }
			else if (vanguardChara.transform.localPosition.x < charaEntity.transform.localPosition.x)
            {
                vanguardChara = charaEntity;
            }
        }
        return vanguardChara;
    }

	/// <summary>
	/// Mirror of GetVanguardChara for the opponent side: the active entry with the smallest local
	/// x, or null when none is active.
	/// </summary>
	public GameObject GetVanguardOtherChara()
    {
        GameObject vanguardChara = null;
        foreach (GameObject charaEntity in this.enemyEntityList)
        {
            if (!charaEntity.activeInHierarchy)
            {
                continue;
            }
			if (vanguardChara == null)
            {
                vanguardChara = charaEntity;
            }
			else if (vanguardChara.transform.localPosition.x > charaEntity.transform.localPosition.x)
            {
                vanguardChara = charaEntity;
            }
        }
        return vanguardChara;
    }

	/// <summary>
	/// Like GetVanguardOtherChara but without the active check, so hidden or retreated opponents
	/// can be returned.
	/// </summary>
	public GameObject GetVanguardEnemy()
    {
        GameObject vanguardChara = null;
        foreach (GameObject charaEntity in this.enemyEntityList)
        {
            if (vanguardChara == null)
            {
                vanguardChara = charaEntity;
            }
			else if (vanguardChara.transform.localPosition.x > charaEntity.transform.localPosition.x)
            {
                vanguardChara = charaEntity;
            }
        }
        return vanguardChara;
    }

	public void LoopBG()
    {
        // The sky is shifted by the negated camera x.
        bgEntity.SetSky(-AutoFocusCamera.GetLocalPosition().x);
        // CheckCameraLimit returns 1 to stop local movement, 2 to stop opponent movement, and any
        // other value to release both flags.
        int flg = bgEntity.CheckCameraLimit(AutoFocusCamera.GetLocalPosition());
        if (flg == 1)
        {
            isCharaMoveLimit = true;
            isEnemyMoveLimit = false;
        }
        else if (flg == 2)
        {
            isCharaMoveLimit = false;
            isEnemyMoveLimit = true;
        }
        else
        {
            isCharaMoveLimit = false;
            isEnemyMoveLimit = false;
        }
    }

    /// <summary>
    /// Per-frame state upkeep for every entity on both sides. It counts down attack waits, hands
    /// retreated units to StandBy once off camera, and ends knockback-out by repositioning
    /// survivors or standing down units with no life left.
    /// </summary>
    public void UpdateCharaStatus()
    {
        foreach (GameObject charaEntity in charaEntityList)
        {
            AbsSpineEntity entity = charaEntity.GetComponent<AbsSpineEntity>();
            switch (entity.state)
            {
                case SpineGameObject.MOTION_STATE.ATTACK_WAIT:
                    // The idle motion is forced during attack-wait so the unit does not hold its
                    // last attack pose.
                    if (entity.GetNowAnimation() != Define.MOTIONS[0])
                    {
                        entity.PlayAnimation(Define.MOTIONS[0], true);
                    }
                    // atk_frame_count drops by one per call; when it is already 0 it is reset and
                    // the unit waits. For example, a count of 3 gives three decrements, and the
                    // fourth call resets it and calls Wait.
                    if (entity.pData.atk_frame_count > 0)
                    {
                        entity.pData.atk_frame_count--;
                    }
                    else
                    {
                        entity.pData.ResetAtkFrameCount();
                        entity.Wait();
                    }

                    break;
                case SpineGameObject.MOTION_STATE.RETREAT:
                    // Retreating local units keep moving until the camera check says they are off
                    // screen.
                    if (AutoFocusCamera.CheckOutOfCamera(charaEntity))
                    {
                        entity.StandBy();
                    }
                    break;
                case SpineGameObject.MOTION_STATE.KNOCKBACK_OUT:
                    if (entity.pData.CheckDownKBOutTime())
                    {
                        // The icon entry was added by KnockBackChara or KnockBackCharaOther when
                        // knockback-out began. Destroy removes the object but leaves the key,
                        // which later checks read as a null value.
                        Destroy(kbIconDic[charaEntity.name]);
                        if (entity.pData.life > 0)
                        {
                            // Survivors return at their side's spot x from AutoFocusCamera and
                            // keep their lane's y and z.
                            float posX = 0f;
                            if (entity.isOther)
                            {
                                posX = AutoFocusCamera.GetOtherSpotX(false);
                            }
                            else
                            {
                                posX = AutoFocusCamera.GetCharaSpotX();
                            }
                            SetPosition(charaEntity, posX, Lane.GetLanePos(entity.pData.lane).y, Lane.GetLanePos(entity.pData.lane).z, true);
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
                        // Unity's overloaded != treats an already destroyed icon as null, so a
                        // removed icon is skipped without an exception.
                        if (kbIconDic[charaEntity.name] != null)
                        {
                            kbIconDic[charaEntity.name].GetComponent<KbIconEntity>().UpdateTimeLabel(entity.pData.kb_out_time);
                        }
                    }
                    break;
                default:
                    // In any other state, a leftover knockback icon for a local unit is removed.
                    if (kbIconDic.ContainsKey(charaEntity.name))
                    {
                        Destroy(kbIconDic[charaEntity.name]);
                    }
                    break;
            }
        }

        foreach (GameObject charaEntity in enemyEntityList)
        {
            AbsSpineEntity entity = charaEntity.GetComponent<AbsSpineEntity>();
            switch (entity.state)
            {
                case SpineGameObject.MOTION_STATE.ATTACK_WAIT:
                    if (entity.GetNowAnimation() != Define.MOTIONS[0])
                    {
                        entity.PlayAnimation(Define.MOTIONS[0], true);
                    }
                    if (entity.pData.atk_frame_count > 0)
                    {
                        entity.pData.atk_frame_count--;
                    }
                    else
                    {
                        entity.pData.ResetAtkFrameCount();
                        entity.Wait();
                    }
                    break;
                case SpineGameObject.MOTION_STATE.RETREAT:
                    if (AutoFocusCamera.CheckOutOfCameraEnemy(charaEntity))
                    {
                        entity.StandBy();
                    }
                    break;

                case SpineGameObject.MOTION_STATE.KNOCKBACK_OUT:
                    if (entity.pData.CheckDownKBOutTime())
                    {
                        Destroy(kbIconDic[charaEntity.name]);
                        if (entity.pData.life > 0)
                        {
                            // Opponent survivors always return at the opponent spot.
                            float posX = AutoFocusCamera.GetOtherSpotX(false);
                            SetPosition(charaEntity, posX, Lane.GetLanePos(entity.pData.lane).y, Lane.GetLanePos(entity.pData.lane).z, true);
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
                        if (kbIconDic[charaEntity.name] != null)
                        {
                            kbIconDic[charaEntity.name].GetComponent<KbIconEntity>().UpdateTimeLabel(entity.pData.kb_out_time);
                        }
                    }
                    break;

            }
        }
    }

    /// <summary>
    /// The local side wins only when every active opponent is in knockback-out and still has an
    /// active icon in kbIconDic; a missing or inactive icon counts as not knocked out. Inactive
    /// opponents are ignored, so with none active the check passes at once. On a win, the local
    /// side is frozen and WIN goes through SendResult.
    /// </summary>
    public bool CheckWinBattle()
    {
        foreach (GameObject charaEntity in enemyEntityList)
        {
            if (!charaEntity.activeInHierarchy)
            {
                continue;
            }
            if (!charaEntity.GetComponent<AbsSpineEntity>().ISKnockBackOut())
            {
                return false;
            }
            if (kbIconDic.ContainsKey(charaEntity.name))
            {
                if (!kbIconDic[charaEntity.name].activeInHierarchy)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        FreezeAllChara(AttackType.Chara);
        SendResult((int)Define.OnlineResult.WIN);
        return true;
    }

    /// <summary>
    /// Mirror of CheckWinBattle over local units. It freezes the opponent side and reports LOSE.
    /// </summary>
    public bool CheckLoseBattle()
    {
        foreach (GameObject charaEntity in charaEntityList)
        {
            if (!charaEntity.activeInHierarchy)
            {
                continue;
            }
            if (!charaEntity.GetComponent<AbsSpineEntity>().ISKnockBackOut())
            {
                return false;
            }
            if (kbIconDic.ContainsKey(charaEntity.name))
            {
                if (!kbIconDic[charaEntity.name].activeInHierarchy)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        FreezeAllChara(AttackType.Enemy);
        SendResult((int)Define.OnlineResult.LOSE);
        return true;
    }

    /// <summary>
    /// Death handler for every entity. Units reset their cool time and retreat, while a pet shows a
    /// death effect and stands by. Online, the index in charaEntityList is sent; for an opponent
    /// entity it is -1, which RetreatCharaOther ignores.
    /// </summary>
    public void RetreatChara(GameObject chara)
    {
        AbsSpineEntity entity = chara.GetComponent<AbsSpineEntity>();
        if (entity.entity_type != AbsSpineEntity.EntityType.PET)
        {
            entity.pData.ResetCoolTimeDelta();
            entity.Retreat();
        }
        else
        {
            EffectPoolManager.Instance.ShowDeathEffect(chara);
            entity.StandBy();
        }
        if (!isAloneby)
        {
            this.SendRPC("RetreatCharaOther", PhotonTargets.Others, charaEntityList.IndexOf(chara));
        }
    }

    /// <summary>
    /// Both sides are checked in turn: a fully retreated local side freezes the opponent, and vice
    /// versa. The result is true if either happened, and both can happen in one call.
    /// </summary>
    public bool CheckOnlineAllRetreat()
    {
        bool ret = false;

        if (CheckAllRetreat(AttackType.Chara))
        {
            FreezeAllChara(AttackType.Enemy);
            ret = true;
        }
        if (CheckAllRetreat(AttackType.Enemy))
        {
            FreezeAllChara(AttackType.Chara);
            ret = true;
        }
        return ret;
    }

    /// <summary>
    /// A draw here means both sides have fully retreated at once.
    /// </summary>
    public bool IsDraw()
    {
        if (CheckAllRetreat(AttackType.Chara) && CheckAllRetreat(AttackType.Enemy))
        {
            return true;
        }
        return false;
    }

    [RPC]
    public void RetreatCharaOther(int index)
    {
        // Marks state as changed so the next SyncParam echoes this client's snapshot back.
        this.isUpdate = true;
        if (index >= 0)
        {
            // The sender's charaEntityList index maps to this client's enemyEntityList. Negative
            // indexes and already dead units are ignored.
            GameObject chara = enemyEntityList[index];
            if (chara != null)
            {
                AbsSpineEntity entity = chara.GetComponent<AbsSpineEntity>();
                if (!entity.IsDeath())
                {
                    // Only CHARA entities retreat; any other type gets the pet treatment of a
                    // death effect plus StandBy.
                    if (entity.entity_type == AbsSpineEntity.EntityType.CHARA)
                    {
                        entity.Retreat();
                    }
                    else
                    {
                        EffectPoolManager.Instance.ShowDeathEffect(chara);
                        entity.StandBy();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies a knockback to an active entity, or a knockback-out when isOut is set, and mirrors
    /// it to the other client. In online play, opponent entities are skipped, because their owner's
    /// client reports them through KnockBackCharaOther.
    /// </summary>
    public void KnockBackChara(GameObject chara, int kb_interval, bool isOut)
    {
        AbsSpineEntity entity = chara.GetComponent<AbsSpineEntity>();
        if (!chara.activeInHierarchy)
        {
            return;
        }
        if (!isAloneby && entity.isOther)
        {
            return;
        }
        if (isOut)
        {
            chara.SendMessage("KnockBackOut", kb_interval);
            bool icon_result = true;
            // icon_result is false only when life is exactly 0, and it is handed to the icon
            // together with the lane and the remaining knockback-out time.
            if (entity.pData.life == 0)
            {
                icon_result = false;
            }
            GameObject kb_icon_entity = null;
            if (!entity.isOther)
            {
                kb_icon_entity = CreateGameObject(kbPIconPrefab, kbPIconPoint);
                kb_icon_entity.GetComponent<KbIconEntity>().SetKbIcon(icon_result, entity.pData.lane, entity.pData.kb_out_time);
            }
            else
            {
                kb_icon_entity = CreateGameObject(kbEIconPrefab, kbEIconPoint);
                kb_icon_entity.GetComponent<KbIconEntity>().SetKbIcon(icon_result, entity.pData.lane, entity.pData.kb_out_time);
            }
            // The indexer replaces an existing key; Add alone would throw on a second
            // knockback-out of the same unit.
            if (kbIconDic.ContainsKey(chara.name))
            {
                kbIconDic[chara.name] = kb_icon_entity;
            }
            else
            {
                kbIconDic.Add(chara.name, kb_icon_entity);
            }
        }
        else
        {
            chara.SendMessage("KnockBack", kb_interval);
        }

        if (isAloneby)
        {
            return;
        }
        // Sends the index in charaEntityList. In offline play the early return above keeps this
        // from running.
        this.SendRPC("KnockBackCharaOther", PhotonTargets.Others, charaEntityList.IndexOf(chara), kb_interval, isOut);
    }

    /// <summary>
    /// Receiving side of KnockBackChara, applied to the mirrored opponent entity. If the entity is
    /// already in the requested state, the call returns, which prevents a second icon or a
    /// restarted knockback.
    /// </summary>
    [RPC]
    public void KnockBackCharaOther(int index, int kb_interval, bool isOut)
    {
        this.isUpdate = true;
        GameObject chara = enemyEntityList[index];
        AbsSpineEntity entity = chara.GetComponent<AbsSpineEntity>();
        if (isOut)
        {
            if (entity.ISKnockBackOut())
            {
                return;
            }
            chara.SendMessage("KnockBackOut", kb_interval);
            bool icon_result = true;
            if (entity.pData.life == 0)
            {
                icon_result = false;
            }
            GameObject kb_icon_entity = null;
            // Incoming knockback-outs always concern opponent entities, so the icon goes on the
            // opponent icon point.
            kb_icon_entity = CreateGameObject(kbEIconPrefab, kbEIconPoint);
            kb_icon_entity.GetComponent<KbIconEntity>().SetKbIcon(icon_result, entity.pData.lane, entity.pData.kb_out_time);
            if (kbIconDic.ContainsKey(chara.name))
            {
                kbIconDic[chara.name] = kb_icon_entity;
            }
            else
            {
                kbIconDic.Add(chara.name, kb_icon_entity);
            }
        }
        else
        {
            if (entity.IsKnockBack())
            {
                return;
            }
            chara.SendMessage("KnockBack", kb_interval);
        }

    }

    /// <summary>
    /// Refreshes both icon rows so revival availability and SP show current values.
    /// </summary>
    public void SetRevivalChara(GameObject chara)
    {
        SetBattleIconButton();
        SetPetIconButton();
    }

    public bool IsRevival(int index)
    {
        // Revival needs the unit's flag and enough SP; for example, revival_sp 30 with 30 SP is
        // allowed, because the comparison is <=.
        if (pCharaList[index].isRevival && pCharaList[index].revival_sp <= mPSp.sp)
        {
            return true;
        }
        return false;
    }

    public void RevivalPet()
    {
        if (isPetRevival())
        {
            PetSpineEntity petEntity = this.petObject.GetComponent<PetSpineEntity>();
            // UseSp is checked again here; on failure an alert sound plays and nothing changes.
            if (!mPSp.UseSp(petEntity.pPet.revival_sp))
            {
                SoundManager.Instance.PlaySE(SoundDefine.SE_ALERT);
                return;
            }

            SoundManager.Instance.PlaySE(SoundDefine.SE_UNIT_TAP);
            SoundManager.Instance.PlaySE(SoundDefine.SE_SUMMON_APPER);

            petEntity.pPet.HealAll();
            petEntity.pPet.isRevival = false;
            this.petObject.SetActive(true);
            this.petObject.SendMessage("Revive", true);
            Vector3 pos = this.petObject.transform.localPosition;
            // The revived pet appears its reach short of the front opponent, so it starts in
            // range. For example, with the front opponent at x 500 and reach 120, the pet goes to
            // 380.
            float posX = GetVanguardOtherChara().transform.localPosition.x - petEntity.pPet.reach;
            SetPosition(this.petObject, posX, pos.y, pos.z, true);

            EffectPoolManager.Instance.ShowSummonEffect(petEntity.gameObject);

            SetBattleIconButton();
            SetPetIconButton();

            SetBoostSPLabel();
		}
	}

	[RPC]
	public void RevivalPetOther()
    {
		PetSpineEntity petEntity = this.otherPetObject.GetComponent<PetSpineEntity>();
		petEntity.pPet.HealAll();
		petEntity.pPet.isRevival = false;
		this.otherPetObject.SetActive(true);
		this.otherPetObject.SendMessage("Revive", true);
		Vector3 pos = this.otherPetObject.transform.localPosition;
		// Mirror of RevivalPet: the opponent pet appears its reach beyond the local front unit,
		// and its scale is flipped again after activation.
		float posX = GetVanguardChara().transform.localPosition.x + petEntity.pPet.reach;
		SetPosition(this.otherPetObject, posX, pos.y, pos.z, true);
        Vector3 scale = this.otherPetObject.transform.localScale;
        SetScale(this.otherPetObject, -1f, scale.y, scale.z);

		EffectPoolManager.Instance.ShowDeathEffect(petEntity.gameObject);
	}

    public void Revival(int index)
    {
        if (IsRevival(index))
        {
            // pCharaList and charaEntityList share indexes because CreateChara was called in
            // pCharaList order, with the pet appended after the units.
            AbsSpineEntity charaEntity = charaEntityList[index].GetComponent<AbsSpineEntity>();
			if (mPSp.UseSp(pCharaList[index].revival_sp))
			{
                SoundManager.Instance.PlaySE(SoundDefine.SE_UNIT_TAP);

				pCharaList[index].HealAll();
				pCharaList[index].isRevival = false;
				// The cool time gauge is filled on revival.
				pCharaList[index].SetCoolTimeDeltaMax();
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

	[RPC]
	public void RevivalOther(int index)
    {
		AbsSpineEntity charaEntity = enemyEntityList[index].GetComponent<AbsSpineEntity>();
		otherPCharaList[index].HealAll();
		otherPCharaList[index].isRevival = false;
		otherPCharaList[index].SetCoolTimeDeltaMax();
		enemyEntityList[index].SetActive(true);
		enemyEntityList[index].SendMessage("Revive", true);
	}

    public bool isPetRevival()
    {
        // Without a pet, revival is never possible, which also keeps callers away from a null
        // mPPet.
        if (this.mPPet == null)
        {
            return false;
        }
        if (this.mPPet.isRevival && this.mPPet.GetRevivalSp() <= mPSp.sp)
        {
            return true;
        }
        return false;
    }

    public bool IsSkill(int index)
    {
        // A skill is available only when the unit is not knocked back, its skill flag is set and
        // it can pay the skill's SP cost.
        if (!charaEntityList[index].GetComponent<AbsSpineEntity>().IsKnockBack() && pCharaList[index].isSkill && pCharaList[index].GetSkillSp() <= mPSp.sp)
        {
            return true;
        }
        return false;
    }

    //スキル発動のカットイン
    public void ShowSkillCutInDirection(int index)
    {
        this.StartCoroutine(this.ShowSkillCutIn(index));
    }

    /// <summary>
    /// Shows a skill cut-in for a local unit. The real unit is paused and hidden while a clone
    /// plays inside the direction's FieldCamera. After 1.6 s everything is restored, and
    /// skillCutinEndListener is told the index.
    /// </summary>
    private IEnumerator ShowSkillCutIn(int index)
    {
		// The time scale is saved before the optional debug freeze so it can be restored
		// afterwards.
		float before_time_scale = Time.timeScale;
		if (DataManager.Instance.is_debug_stop_time)
		{
			Time.timeScale = 0.0f;
		}

		float direction_time = 1.6f;
        GameObject bsDDirection = CreateGameObject(skillCutinDirection, m_DirectionPanel);
        
        GameObject chara = charaEntityList[index];
        // Tweens and the animation are halted so the hidden unit is in the same pose and place
        // when it reappears.
        iTween.Stop(chara);
        chara.GetComponent<CharaSpineEntity>().PauseAnimation();
        GameObject cameraObj = FindChildTransform(bsDDirection, "FieldCamera");
        GameObject cloneChara = CreateGameObject(chara, cameraObj);

        //キャラクターの座標を計算
        float posX = AutoFocusCamera.GetLocalPosition().x + chara.transform.localPosition.x;
        // The clone's position is the camera offset plus the unit's position, and y also adds the
        // battle field's offset. For example, a camera x of -200 and a unit x of 350 give a clone
        // x of 150.
        float posY = AutoFocusCamera.GetLocalPosition().y + chara.transform.localPosition.y + this.battleField.transform.localPosition.y;
        SetPosition(cloneChara, posX, posY, 0f, true);
        // The clone is moved to layer 0.
        cloneChara.layer = 0;

		EffectPoolManager.Instance.ShowSkillEffect(cloneChara);
        chara.SetActive(false);

        SoundManager.Instance.PlaySE(SoundDefine.SE_RUSH_CLEAR);
        
        // The wait goes through WaitForSecondsIgnoreTimeScale; with timeScale 0 a plain
        // WaitForSeconds would never finish.
        yield return StartCoroutine(WaitForSecondsIgnoreTimeScale(direction_time));

        Destroy(cloneChara);
        Destroy(bsDDirection);
        chara.SetActive(true);
        chara.GetComponent<CharaSpineEntity>().ResumeAnimation();

		if (DataManager.Instance.is_debug_stop_time)
		{
			Time.timeScale = before_time_scale;
		}

        if (this.skillCutinEndListener != null)
        {
            this.skillCutinEndListener(index);
        }
    }

    /// <summary>
    /// Decides whether a local unit's skill would hit anything right now, using the skill flag in
    /// the reach checks. Heal types search their own side, and others search opponents by their
    /// real entity type. SetBattleIconButton passes the result to each button.
    /// </summary>
    public bool CheckReachSkill(int index)
    {
        AbsSpineEntity entity = charaEntityList[index].GetComponent<AbsSpineEntity>();
        List<GameObject> list = null;
        if (entity.pData.IsHealType())
        {
            list = ReachChecker.GetHealTarget(charaEntityList);
            if (ReachChecker.CheckHealExists(entity, true, list))
            {
                return true;
            }
        }
        else
        {
            list = ReachChecker.GetAttackTarget(entity.entity_type, enemyEntityList);
            if (ReachChecker.CheckAttackExists(entity, true, list))
            {
                return true;
            }
        }
        return false;
    }

    public void Skill(int index)
    {
        if (IsSkill(index))
        {
			// UseSp decides the final payment; an alert sound plays when it refuses.
			if (!mPSp.UseSp(pCharaList[index].GetSkillSp()))
			{
				SoundManager.Instance.PlaySE(SoundDefine.SE_ALERT);
				return;
			}
            AbsSpineEntity chara = charaEntityList[index].GetComponent<AbsSpineEntity>();
            chara.SpAttack();
            // The cool time restarts after the skill is used.
            pCharaList[index].ResetCoolTimeDelta();

            SetBattleIconButton();
            SetPetIconButton();

            this.SetBoostSPLabel();
        }
    }

    [RPC]
    public void SkillOther(int index)
    {
        // Plays the opponent's skill on its mirrored entity; damage arrives separately through
        // UpdateDamage.
        AbsSpineEntity chara = this.enemyEntityList[index].GetComponent<AbsSpineEntity>();
        chara.SpAttack();
    }

    /// <summary>
    /// Per-frame gauge upkeep: active local units fill their skill cool time by Time.deltaTime
    /// while alive, not ready and not mid-skill. An active local pet fires its skill once
    /// CheckLessLifeTimeDelta is true, and a hidden dead pet keeps filling its cool time while
    /// isRevival is false.
    /// </summary>
    public void AddCoolTime()
    {
        foreach (GameObject charaEntity in charaEntityList)
        {
            AbsSpineEntity entity = charaEntity.GetComponent<AbsSpineEntity>();
            if (charaEntity.activeInHierarchy)
            {
                if (entity != null)
                {
                    switch (entity.entity_type)
                    {
                        case AbsSpineEntity.EntityType.CHARA:
                            if (!entity.IsDeath() && !entity.pData.isSkill && !entity.IsSPAttack())
                            {
                                entity.pData.AddCoolTimeDelta(Time.deltaTime);
                            }
                            break;
                        case AbsSpineEntity.EntityType.PET:
                            if (entity.pData.CheckLessLifeTimeDelta() && !entity.IsDeath() && !entity.IsSPAttack())
                            {
                                entity.SpAttack();
                                // The pet's index in charaEntityList is the slot after the units,
                                // which matches the opponent pet's slot in the receiver's
                                // enemyEntityList.
                                this.SendRPC("SkillOther", PhotonTargets.Others, charaEntityList.IndexOf(charaEntity));
                            }
                            break;
                    }
                }
            }
            else
            {
                if (entity.entity_type == AbsSpineEntity.EntityType.PET)
                {
                    if (entity.IsDeath() && !entity.pData.isRevival)
                    {
                        entity.pData.AddCoolTimeDelta(Time.deltaTime);
                    }
                }
            }
        }

        foreach (GameObject charaEntity in enemyEntityList)
        {
            AbsSpineEntity entity = charaEntity.GetComponent<AbsSpineEntity>();
            // On the opponent side, only BOSS entities gain cool time here, and they fire their
            // skill as soon as it becomes ready.
            if (entity.entity_type == AbsSpineEntity.EntityType.BOSS)
            {
                if (!entity.IsDeath() && !entity.pData.isSkill && !entity.IsSPAttack())
                {
                    entity.pData.AddCoolTimeDelta(Time.deltaTime);
                    if (entity.pData.isSkill)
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
    /// Collects in-reach, targetable entities from the side opposite the attacker and always
    /// executes the attack locally, whatever the online mode.
    /// </summary>
    public void AttackEnemy(GameObject hitChara, bool isSkill)
    {
        AbsSpineEntity srcEntity = hitChara.GetComponent<AbsSpineEntity>();
		List<GameObject> attackList = new List<GameObject>();
		if (srcEntity.isOther)
		{
			attackList = ReachChecker.GetAttackTarget(srcEntity.entity_type, this.charaEntityList);
		}
		else
		{
			attackList = ReachChecker.GetAttackTarget(srcEntity.entity_type, this.enemyEntityList);
		}
		foreach (GameObject target in attackList)
        {
            if (target != null)
            {
                AbsSpineEntity entity = target.GetComponent<AbsSpineEntity>();
                if (entity != null && entity.IsCanTarget() && srcEntity.CheckReach(target, isSkill))
                {
                    srcEntity.AddTarget(target, isSkill);
                }
            }
        }
        srcEntity.ExecPVPAttack(isSkill);

        SetBattleIconButton();
        SetPetIconButton();
    }

    /// <summary>
    /// Hit handler for every entity: the attacker's side decides whether local units or opponents
    /// are the candidates. In offline play the attack resolves locally. Online, a local attacker
    /// sends one SyncDamage per target and then clears its list so targets do not pile up. Damage
    /// from opponent attackers reaches this client through UpdateDamage from the other client.
    /// </summary>
    public void AttackChara(GameObject hitChara, bool isSkill)
    {
        AbsSpineEntity srcEntity = hitChara.GetComponent<AbsSpineEntity>();
		List<GameObject> attackList = new List<GameObject>();
        if (srcEntity.isOther)
        {
			attackList = ReachChecker.GetAttackTarget(srcEntity.entity_type, this.charaEntityList);
        }
        else
        {
			attackList = ReachChecker.GetAttackTarget(srcEntity.entity_type, this.enemyEntityList);
        }

        foreach (GameObject target in attackList)
        {
            if (target != null)
            {
                AbsSpineEntity entity = target.GetComponent<AbsSpineEntity>();
                if (entity != null && entity.IsCanTarget() && srcEntity.CheckReach(target, isSkill))
                {
                    srcEntity.AddTarget(target, isSkill);
                }
            }
        }

		if (isAloneby) {
			srcEntity.ExecPVPAttack(isSkill);
		} else if (!srcEntity.isOther) {
			for (int i = 0; i < srcEntity.GetTargetList().Count; i++) {
				this.SyncDamage(srcEntity, srcEntity.GetTargetList()[i], isSkill);
			}
			srcEntity.GetTargetList().Clear();
		}

        // Only local attacks add SP.
        if (!srcEntity.isOther)
        {
            AddSP();
        }
    }

	/// <summary>
	/// Sends one snapshot per local unit (indexes 0 to Count-1) and one for the pet as -1, only
	/// when online and something has changed since the last send.
	/// </summary>
	public void SyncParam() {
        if (!this.isUpdate) {
            return;
        }
        if (isAloneby) {
            return;
        }
        for (int i = 0; i < this.pCharaList.Count; i++) {
			this.SendParam(i);
		}
		if (this.mPPet != null) {
			this.SendParam(-1);
		}
        this.isUpdate = false;
    }

	/// <summary>
	/// Computes damage on the attacker's client and sends it to the owner of the target. The
	/// target's index is taken from enemyEntityList, and it is -1 for the opponent pet, which the
	/// receiver recognises by its PET type. Inactive or dead targets send nothing.
	/// </summary>
	public void SyncDamage(AbsSpineEntity atkEntity, GameObject target, bool is_skill) {
		if (isAloneby) {
			return;
		}
        if (target == null)
        {
            return;
        }
		int index = -1;
		if (!target.Equals(this.otherPetObject)) {
			index = this.enemyEntityList.IndexOf(target);
		}
		AbsSpineEntity entity = target.GetComponent<AbsSpineEntity>();
		if (!target.activeInHierarchy) {
			return;
		}
		if (entity.IsDeath()) {
			return;
		}
		var damageData = new DamageData(atkEntity.pData, entity.pData, is_skill);
		Hashtable custom = new Hashtable();
		custom.Add("index", index);
		custom.Add("type", (int)entity.entity_type);
		custom.Add("damage", damageData.damage);
        custom.Add("is_skill", damageData.is_skill);
        custom.Add("stan", damageData.stan);
        custom.Add("kb_interval", damageData.kb_interval);
        // The weapon type for the hit effect comes from the skill when is_skill is set.
        if (is_skill) {
			custom.Add("weapon_type", atkEntity.pData.pSkill.weapon_type);
		} else {
			custom.Add("weapon_type", atkEntity.pData.weapon_type);
		}
		this.m_photonView.RPC("UpdateDamage", PhotonTargets.Others, custom);
	}

	/// <summary>
	/// Runs on the target owner's client. It applies the received DamageData as sent, without
	/// recomputing it. It marks state dirty so SyncParam reports the new life back, and echoes the
	/// table to ShowOtherDamage. The full round trip is SyncDamage on A, then UpdateDamage on B,
	/// then ShowOtherDamage on A.
	/// </summary>
	[RPC]
	public void UpdateDamage(Hashtable table) {
		GameObject target = null;
		if ((int)table["type"] == (int)AbsSpineEntity.EntityType.PET) {
			target = this.petObject;
		} else {
			target = this.charaEntityList[(int)table["index"]];
		}
		AbsSpineEntity entity = target.GetComponent<AbsSpineEntity>();
		DamageData damageData = new DamageData();
		damageData.damage = (int)table["damage"];
        damageData.kb_interval = (int)table["kb_interval"];
        damageData.stan = (int)table["stan"];
        damageData.is_skill = (bool)table["is_skill"];
        entity.SetDamage(damageData);
		this.isUpdate = true;
		EffectPoolManager.Instance.ShowHitEffect(target, (int)table["weapon_type"], !entity.isOther);

		this.m_photonView.RPC("ShowOtherDamage", PhotonTargets.Others, new object[] { table });
	}

	[RPC]
	public void ShowOtherDamage(Hashtable table) {
		GameObject target = null;
		if ((int)table["type"] == (int)AbsSpineEntity.EntityType.PET) {
			target = otherPetObject;
		} else {
			target = enemyEntityList[(int)table["index"]];
		}
		AbsSpineEntity entity = target.GetComponent<AbsSpineEntity>();
		if ((bool)table["is_skill"]) {
			entity.ShowSkillDamageLabel((int)table["damage"], true);
		} else {
			entity.ShowDamageLabel((int)table["damage"], true);
		}
		EffectPoolManager.Instance.ShowHitEffect(target, (int)table["weapon_type"], !entity.isOther);
	}

	/// <summary>
	/// Heals a local target immediately with the healer's skill attack or normal attack as the
	/// amount (for example, atk 80 heals 80). It shows the result and sends a display-only copy to
	/// the other client. The target index is -1 for the local pet.
	/// </summary>
	public void SyncHeal(AbsSpineEntity atkEntity, GameObject target, bool is_skill) {
		if (target == null) {
			return;
		}
		int index = -1;
		if (!target.Equals(this.petObject)) {
			index = this.charaEntityList.IndexOf(target);
		}
		AbsSpineEntity entity = target.GetComponent<AbsSpineEntity>();
		if (!target.activeInHierarchy) {
			return;
		}
		if (entity.IsDeath()) {
			return;
		}
        int life = 0;
        int weapon_type = 0;
        if (is_skill) {
            life = atkEntity.pData.pSkill.atk;
            weapon_type = atkEntity.pData.pSkill.weapon_type;
		} else {
            life = atkEntity.pData.atk;
            weapon_type = atkEntity.pData.weapon_type;
		}
		entity.pData.Heal(life);
		// The heal changes local life, so the next SyncParam must send it.
		this.isUpdate = true;
		entity.ShowHealLabel(life, is_skill);
		EffectPoolManager.Instance.ShowHitEffect(target, weapon_type, atkEntity.isOther);
		Hashtable custom = new Hashtable();
		custom.Add("index", index);
		custom.Add("type", (int)entity.entity_type);
		custom.Add("heal_life", life);
		custom.Add("is_skill", is_skill);
		custom.Add("weapon_type", weapon_type);
        this.m_photonView.RPC("ShowOtherHeal", PhotonTargets.Others, custom);
	}

	[RPC]
	public void ShowOtherHeal(Hashtable table) {
		GameObject target = null;
		if ((int)table["type"] == (int)AbsSpineEntity.EntityType.PET) {
			target = this.otherPetObject;
		} else {
			target = this.enemyEntityList[(int)table["index"]];
		}
		AbsSpineEntity entity = target.GetComponent<AbsSpineEntity>();
		entity.ShowHealLabel((int)table["heal_life"], (bool)table["is_skill"]);
		EffectPoolManager.Instance.ShowHitEffect(target, (int)table["weapon_type"], entity.isOther);
    }

	/// <summary>
	/// Index -1 selects the local pet; any other value is an index into charaEntityList. The state
	/// enum is sent as an int.
	/// </summary>
	public void SendParam(int index) {
        GameObject target = null;
        if (index < 0) {
            target = this.petObject;
        } else {
            target = this.charaEntityList[index];
        }
        AbsSpineEntity entity = target.GetComponent<AbsSpineEntity>();

        Hashtable custom = new Hashtable();
        custom.Add("index", index);
        custom.Add("type", (int)entity.entity_type);
        custom.Add("life", entity.pData.life);
        custom.Add("now_kb", entity.pData.now_kb);
        custom.Add("kb_out_time", entity.pData.kb_out_time);
        custom.Add("status", (int)entity.state);
		this.m_photonView.RPC("UpdateParam", PhotonTargets.Others, custom);
    }

    [RPC]
	public void UpdateParam(Hashtable table) {
		GameObject target = null;
		if ((int)table["type"] == (int)AbsSpineEntity.EntityType.PET) {
            target = this.otherPetObject;
        } else {
            target = this.enemyEntityList[(int)table["index"]];
        }
        AbsSpineEntity entity = target.GetComponent<AbsSpineEntity>();
        entity.pData.life = (int)table["life"];
        entity.pData.now_kb = (int)table["now_kb"];
        // The int from the table is turned back into the motion state enum.
        SpineGameObject.MOTION_STATE motion = (SpineGameObject.MOTION_STATE)System.Enum.ToObject(typeof(SpineGameObject.MOTION_STATE), (int)table["status"]);
        if (motion == SpineGameObject.MOTION_STATE.KNOCKBACK_OUT) {
            entity.pData.kb_out_time = (int)table["kb_out_time"];
        }
        entity.SetAse();
    }

    /// <summary>
    /// Heal handler: the healer's side decides which list is searched. Only active CHARA entities
    /// that are alive, not knocked back, below max life and in heal reach become targets. Offline,
    /// ExecHeal applies them; online, a local healer syncs each target and clears its list.
    /// </summary>
    public void HealChara(GameObject healerChara, bool isSkill)
	{
		AbsSpineEntity healerEntity = healerChara.GetComponent<AbsSpineEntity>();

		List<GameObject> healList = new List<GameObject>();
        if (healerEntity.isOther)
        {
			healList = ReachChecker.GetHealTarget(this.enemyEntityList);
        }
        else
        {
            healList = ReachChecker.GetHealTarget(this.charaEntityList);
        }
        foreach (GameObject target in healList)
        {
            if (target.activeInHierarchy)
            {
                AbsSpineEntity entity = target.GetComponent<AbsSpineEntity>();
                if (entity != null && entity.entity_type == AbsSpineEntity.EntityType.CHARA)
                {
                    if (entity.IsDeath())
                    {
                        continue;
                    }
                    if (entity.IsKnockBack())
                    {
                        continue;
                    }
                    // Full-life units are skipped, so a healer never spends a heal on them.
                    if (entity.pData.life == entity.pData.maxLife)
                    {
                        continue;
                    }
                    if (healerEntity.CheckHealReach(target, isSkill))
                    {
                        healerEntity.AddTarget(target, isSkill);
                    }
                }
            }
        }
        if (isAloneby) {
            healerEntity.ExecHeal(isSkill);
        } else if (!healerEntity.isOther) {
			for (int i = 0; i < healerEntity.GetTargetList().Count; i++) {
				this.SyncHeal(healerEntity, healerEntity.GetTargetList()[i], isSkill);
			}
			healerEntity.GetTargetList().Clear();
		}
		SetBattleIconButton();
        SetPetIconButton();

        // Only local heals add SP.
        if (!healerEntity.isOther)
        {
            AddSP();
        }
    }

    /// <summary>
    /// Does nothing without a pet. The pet counts as called while its object is active.
    /// </summary>
    public void SetPetIconButton()
    {
        if (this.mPPet == null)
        {
            return;
        }
        bool isCallPet = false;
        if (this.petObject != null)
        {
            isCallPet = this.petObject.activeInHierarchy;
        }
        petIconButton.SetChara(this.mPPet, mPSp.sp, isCallPet, isPetRevival());
        petIconButton.SetMask(this.mPPet.GetCoolTimeDeltaPer());
    }

	/// <summary>
	/// Every button gets its index. Buttons beyond the unit count show as empty, and before mPSp
	/// exists a unit is shown with 0 SP and no skill reach.
	/// </summary>
	public void SetBattleIconButton()
    {
		for (int i = 0; i < battleIconButtonList.Count; i++) {
			BattleIconButton battleIconButton = null;
			battleIconButton = battleIconButtonList[i];
			battleIconButton.index = i;
			if (pCharaList.Count > i) {
				if (mPSp != null) {
                    battleIconButton.SetChara(pCharaList[i], mPSp.sp, CheckReachSkill(i));
                    battleIconButton.SetMask(pCharaList[i].GetCoolTimeDeltaPer());
                } else {
                    battleIconButton.SetChara(pCharaList[i], 0, false);
                    battleIconButton.SetMask(pCharaList[i].GetCoolTimeDeltaPer());
                }
			} else {
                battleIconButton.SetNoChara();
			}
		}
    }

	/// <summary>
	/// Lowers the timer by Time.deltaTime and clamps it at 0. That makes the equality test below
	/// reliable: with 0.01 s left and a 0.016 s frame, the value becomes -0.006, is clamped to 0,
	/// and DRAW is reported. Online, the value goes only to the other client's SyncTimeLabel. Calls
	/// after the first DRAW are ignored by SendResult's isResult latch.
	/// </summary>
	public void CountTime() {
		count_down_time -= Time.deltaTime;
		if (count_down_time <= 0.0f) {
			count_down_time = 0.0f;
        }
		if (isAloneby) {
			SyncTimeLabel(count_down_time);
		} else {
			this.SendRPC("SyncTimeLabel", PhotonTargets.Others, count_down_time);
		}
		if (count_down_time == 0.0f) {
            SendResult((int)Define.OnlineResult.DRAW);
		}
	}

	[RPC]
	private void SyncTimeLabel(float count_down_time) {
		// The smaller of the local and received times is kept, so both clients drift toward the
		// lower clock.
		if (this.count_down_time >= count_down_time) {
			this.count_down_time = count_down_time;
        }
		// The label uses whole minutes and seconds of the received value; for example, 75.9 gives
		// 1 and 15, shown as "01:15".
		int minute = (int)(count_down_time / 60);
		int second = (int)(count_down_time % 60);
		string min = minute.ToString("D2");
		string sec = second.ToString("D2");
        timeLabel.text = min + ":" + sec;
	}

    //photonviewに関するメソッド
	public bool isMine() {
		// Reports whether this client owns the PhotonView.
		return m_photonView.isMine;
    }

	/// <summary>
	/// The overloads differ only in argument types. Each forwards its arguments to PhotonView.RPC
	/// under the given method name and targets.
	/// </summary>
	public void SendRPC(string functionName, PhotonTargets target) {
		m_photonView.RPC(functionName, target);
	}

	public void SendRPC(string functionName, PhotonTargets target, string str) {
		m_photonView.RPC(functionName, target, str);
	}

	public void SendRPC(string functionName, PhotonTargets target, bool flg) {
		m_photonView.RPC(functionName, target, flg);
	}

	public void SendRPC(string functionName, PhotonTargets target, int index) {
		m_photonView.RPC(functionName, target, index);
    }

    public void SendRPC(string functionName, PhotonTargets target, float index) {
        m_photonView.RPC(functionName, target, index);
    }

    public void SendRPC(string functionName, PhotonTargets target, int index, int kb_interval, bool isOut)
    {
        m_photonView.RPC(functionName, target, index, kb_interval, isOut);
    }

    public void SendRPC(string functionName, PhotonTargets target, byte[] bytes) {
		m_photonView.RPC(functionName, target, bytes);
	}

    [RPC]
    public void Test()
    {
    }

    public void SetOnPauseLose()
    {
        // Reports a loss through the same one-time SendResult path as any other ending.
        SendResult((int)Define.OnlineResult.LOSE);
    }

    /// <summary>
    /// Ends the match once: it freezes both sides, builds the result, tells the other client the
    /// inverted outcome and then raises showResultListener. The receiving client runs this same
    /// method, which sends the inversion back. The original sender's isResult latch then stops the
    /// bounce after one round.
    /// </summary>
    [RPC]
    public void SendResult(int result_type)
    {
        if (isResult)
        {
            return;
        }
        isResult = true;

        FreezeAllChara(AttackType.Chara);
        FreezeAllChara(AttackType.Enemy);

        OnlineBattleResult result = new OnlineBattleResult(result_type, charaEntityList, enemyEntityList, petObject, otherPetObject);

		//勝敗を相手に送る
        int send_result_type = 0;
        // WIN and LOSE are swapped for the opponent, and DRAW stays a draw.
        switch (result_type)
        {
            case (int)Define.OnlineResult.WIN:
                send_result_type = (int)Define.OnlineResult.LOSE;
                break;
            case (int)Define.OnlineResult.LOSE:
                send_result_type = (int)Define.OnlineResult.WIN;
                break;
            case (int)Define.OnlineResult.DRAW:
                send_result_type = (int)Define.OnlineResult.DRAW;
                break;
        }

		if (!this.isAloneby) {
            this.SendRPC("SendResult", PhotonTargets.Others, send_result_type);
		}
        //リザルトを出す
        if(this.showResultListener != null){
            this.showResultListener(result);
        }
	}

    /// <summary>
    /// Called when a pet's skill finishes. The match-ending check runs first. If the check ends the
    /// match, the pet is left as it is; otherwise SkillToDeath runs. An opponent pet checks for a
    /// local loss, and a local pet checks for a win.
    /// </summary>
    public void OnPetSkillEndOnline(GameObject pet)
    {
		SoundManager.Instance.PlaySE(SoundDefine.SE_SUMMON_DEAD, true);

        PetSpineEntity entity = pet.GetComponent<PetSpineEntity>();
        if (entity.isOther)
        {
            if(CheckLoseBattle()){
            	return;
            }
			entity.SkillToDeath();
        }
        else
        {
            if (CheckWinBattle())
            {
                return;
            }
            entity.SkillToDeath();
        }
    }

	/// <summary>
	/// Counts the opponent pet as one extra slot; for example, three units and a pet give 4.
	/// </summary>
	public int GetOtherUnitMax()
    {
		if (this.otherPPet != null)
        {
            return this.otherPCharaList.Count + 1;
        }
        return this.otherPCharaList.Count;
    }
}
