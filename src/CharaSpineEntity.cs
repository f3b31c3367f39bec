/*
 * Character battle unit that maps Spine animation events to sound, hit, heal and special-effect
 * callbacks and moves itself with iTween; the direction it moves and faces depends on isOther.
 * Outside code subscribes to the listener events, and the hit and heal events come from the
 * animation timeline. ExecAttack, ExecPVPAttack and ExecHeal then consume targetList. Damage flows
 * from SetDamage into accumulated knockback and then into SetKB. SetKB chooses between a plain
 * knockback and a knock-out by comparing the landing point with the camera spot, then reports the
 * choice through a listener. StandBy hides the unit at its lane, and Revive brings it back at the
 * camera spot.
 */
using System.Collections;
using UnityEngine;
using Spine;

public class CharaSpineEntity : AbsSpineEntity {

    public PChara pChara;

    /// <summary>
    /// Each event is checked for null before raising, so no subscriber is required.
    /// </summary>
    public delegate void HitListener(GameObject hitChara, bool isSkill);
    public event HitListener hitListener;

    public delegate void HealListener(GameObject healerChara, bool isSkill);
    public event HealListener healListener;

    public delegate void KBListener(GameObject kbChara, int kb_interval);
    public event KBListener kbListener;

    public delegate void DeathListener(GameObject deathChara);
    public event DeathListener deathListener;

    public delegate void RevivalListener(GameObject revChara);
    public event RevivalListener revivalListener;

    public delegate void KBOutListener(GameObject kbChara, int kb_interval);
    public event KBOutListener kbOutListener;

    /// <summary>
    /// pData must be a PChara; otherwise the as-cast yields null and the AddAcceBuf call fails.
    /// </summary>
    public override void Init (PBaseChara pData)
    {
        entity_type = EntityType.CHARA;

        mSkeletonAnimation.state.Event += Event;

        this.pData = pData;
        pChara = pData as PChara;
        pChara.AddAcceBuf ();

        NHSingletonMonoBehaviour<EffectPoolManager>.Instance.ShowHitEffect(gameObject, pData.weapon_type, true);
        NHSingletonMonoBehaviour<EffectPoolManager>.Instance.ShowHitEffect(gameObject, pData.pSkill.weapon_type, true);
    }

    /// <summary>
    /// Works like Init but without the accessory buff or hit effects. Calling both Init and
    /// SetEvent subscribes Event twice, so each Spine event would then be handled twice.
    /// </summary>
    public void SetEvent(PBaseChara pData) {
        entity_type = EntityType.CHARA;
        this.pData = pData;
        pChara = pData as PChara;
        mSkeletonAnimation.state.Event += Event;
    }

    /// <summary>
    /// Dispatches on the event name. Whether the current state is SPATTACK decides skill versus
    /// normal for sound, hit and heal, so the state must be set before the animation's events fire;
    /// SpAttack sets it before playing.
    /// </summary>
    public override void Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (e.ToString() == "se1")
        {
            if (this.state == MOTION_STATE.SPATTACK)
            {
                BattleSEUtil.PlayHitSE(pChara.pSkill.se_type);
            }
            else
            {
                BattleSEUtil.PlayHitSE(pChara.se_type);
            }
        }
        else if(e.ToString() == "hit")
        {
            if (hitListener != null)
            {
                if (this.state == MOTION_STATE.SPATTACK)
                {
                    hitListener.Invoke(gameObject, true);
                }
                else
                {
                    hitListener.Invoke(gameObject, false);
                }
            }
        }
        else if (e.ToString() == "kaifuku")
        {
            if (healListener != null)
            {
                if (this.state == MOTION_STATE.SPATTACK)
                {
                    healListener.Invoke(gameObject, true);
                }
                else
                {
                    healListener.Invoke(gameObject, false);
                }
            }
        }
        else if (e.ToString() == "effect1" )
        {
        }
        else if (e.ToString() == "sp_effect_1" )
        {
            // The two special-effect events differ only in the last flag passed to ShowSPEffect.
            NHSingletonMonoBehaviour<EffectPoolManager>.Instance.ShowSPEffect(gameObject, pData.m_skill_id, isOther, false);
        }
        else if (e.ToString() == "sp_effect_2" )
        {
            NHSingletonMonoBehaviour<EffectPoolManager>.Instance.ShowSPEffect(gameObject, pData.m_skill_id, isOther, true);
        }
    }

    void Update ()
    {
    }

    /// <summary>
    /// Units that are retreating, dead or winning keep their current motion; any other unit stops
    /// its iTween movement and loops the wait animation.
    /// </summary>
    public override void Wait()
    {
        if (IsRetreat())
        {
            return;
        }
        else if (CheckDeath())
        {
            return;
        }
        else if (state == MOTION_STATE.WIN)
        {
            return;
        }

        state = MOTION_STATE.WAIT;
        iTween.Stop(gameObject);
        PlayAnimation("1_wait", true);
    }

    public override void Run()
    {
        if (CheckDeath())
        {
            return;
        }

        // The target x of ±15000 lies far past the field, so the unit keeps walking at pChara.spd
        // until another motion stops the tween. The sign follows the side.
        state = MOTION_STATE.RUN;
        PlayAnimation("2_run", true);
        
        Hashtable hashMove = new Hashtable();
        if (isOther)
        {
            hashMove.Add(iTweenKey.X, -15000);
        }
        else
        {
            hashMove.Add(iTweenKey.X, 15000);
        }
        hashMove.Add(iTweenKey.EASE_TYPE, iTween.EaseType.linear);
        hashMove.Add(iTweenKey.SPEED, pChara.spd);
        hashMove.Add(iTweenKey.IS_LOCAL, true);
        iTween.MoveTo(gameObject, hashMove);
    }

    public override void Attack()
    {
        if (CheckDeath())
        {
            return;
        }

        // The attack animation plays once and then queues the looping wait; its "hit" event raises
        // hitListener with isSkill false.
        state = MOTION_STATE.ATTACK;
        iTween.Stop(gameObject);
        PlayAnimation("3_attack", false);
        AddAnimation("1_wait", true);
    }

    public override void SpAttack()
    {
        if (CheckDeath())
        {
            return;
        }

        state = MOTION_STATE.SPATTACK;
        iTween.Stop(gameObject);
        PlayAnimation("4_spattack", false);
        AddAnimation("1_wait", true);

        pData.ResetAtkFrameCount();
    }

    /// <summary>
    /// Moves opposite to Run and flips the x scale to face the retreat direction: 1 for the other
    /// side, -1 for this side.
    /// </summary>
    public override void Retreat()
    {
        if (IsRetreat())
        {
            return;
        }

        state = MOTION_STATE.RETREAT;
        PlayAnimation("6_retreat", true);

        Vector3 scale = transform.localScale;
        Hashtable hashMove = new Hashtable();

        if (isOther)
        {
            hashMove.Add(iTweenKey.X, 15000);
            SetScale(gameObject, 1, scale.y, scale.z);
        }
        else
        {
            hashMove.Add(iTweenKey.X, -15000);
            SetScale(gameObject, -1, scale.y, scale.z);
        }
        hashMove.Add(iTweenKey.EASE_TYPE, iTween.EaseType.linear);
        hashMove.Add(iTweenKey.SPEED, pChara.spd);
        hashMove.Add(iTweenKey.IS_LOCAL, true);
        iTween.MoveTo(gameObject, hashMove);

        pData.ResetAtkFrameCount();
    }

    /// <summary>
    /// Clears accumulated knockback, then slides back over 0.5 s; e.g. kb_interval 3 moves the unit
    /// 3 * BATTLE_FIELD_DOT away from the enemy.
    /// </summary>
    public override void KnockBack(int kb_interval)
    {
        state = MOTION_STATE.KNOCKBACK;

        pChara.now_kb = 0;

        PlayAnimation("5_damage", false);
        AddAnimation("1_wait", true);

        float x = 0;
        if (isOther)
        {
            x = transform.localPosition.x + kb_interval * Define.BATTLE_FIELD_DOT;
        }
        else
        {
            x = transform.localPosition.x - kb_interval * Define.BATTLE_FIELD_DOT;
        }

        Hashtable hashKB = new Hashtable();
        hashKB.Add(iTweenKey.X, x);
        hashKB.Add(iTweenKey.EASE_TYPE, iTween.EaseType.linear);
        hashKB.Add(iTweenKey.TIME, 0.5f);
        hashKB.Add(iTweenKey.IS_LOCAL, true);
        iTween.MoveTo(gameObject, hashKB);

        SoundManager.Instance.PlaySE(SoundDefine.SE_KB_CHARA, true);

        pData.ResetAtkFrameCount();
    }

    /// <summary>
    /// A knock-out throws the unit 3000 backward and up to y 3000 at speed 1200, and starts
    /// kb_out_time at BATTLE_KB_OUT_TIME.
    /// </summary>
    public override void KnockBackOut(int kb_interval)
    {
        state = MOTION_STATE.KNOCKBACK_OUT;

        pChara.now_kb = 0;
        pChara.kb_out_time = Define.BATTLE_KB_OUT_TIME;

        PlayAnimation("5_damage", false);
        AddAnimation("1_wait", true);

        float x = transform.localPosition.x;
        if (isOther)
        {
            x += 3000;
        }
        else
        {
            x += -3000;
        }

        Hashtable hashKB = new Hashtable();
        hashKB.Add(iTweenKey.X, x);
        hashKB.Add(iTweenKey.Y, 3000);
        hashKB.Add(iTweenKey.EASE_TYPE, iTween.EaseType.linear);
        hashKB.Add(iTweenKey.SPEED, 1200);
        hashKB.Add(iTweenKey.IS_LOCAL, true);
        iTween.MoveTo(gameObject, hashKB);

        SoundManager.Instance.PlaySE(SoundDefine.SE_KB, true);

        pData.ResetAtkFrameCount();
    }

    /// <summary>
    /// Reach is measured one way only, toward the enemy. E.g. a unit on this side at x 100 with
    /// reach 2 and BATTLE_FIELD_DOT 50 reaches any target with x ≤ 200, including targets behind
    /// it.
    /// </summary>
    public override bool CheckReach (GameObject target, bool isSkill)
    {
        if (target.activeInHierarchy == false)
        {
            return false;
        }

        float distance = 0;
        if(isSkill){
            distance = Define.BATTLE_FIELD_DOT * pChara.pSkill.reach;
        }else{
            distance = Define.BATTLE_FIELD_DOT * pChara.reach;
        }
        float pos = 0;
        if (isOther)
        {
            pos = transform.localPosition.x - distance;
            if (pos <= target.transform.localPosition.x)
            {
                return true;
            }
        }
        else
        {
            pos = transform.localPosition.x + distance;
            if (pos >= target.transform.localPosition.x)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Unlike CheckReach, heal reach is symmetric: for both sides, the target's x must lie within
    /// [x - distance, x + distance].
    /// </summary>
    public override bool CheckHealReach (GameObject target, bool isSkill)
    {
       if (target.activeInHierarchy == false)
        {
            return false;
        }

        float distance = 0;
        if(isSkill){
            distance = Define.BATTLE_FIELD_DOT * pChara.pSkill.reach;
        }else{
            distance = Define.BATTLE_FIELD_DOT * pChara.reach;
        }
        float pos = 0;
        float pos2 = 0;
        if (isOther)
        {
            pos = transform.localPosition.x + distance;
            pos2 = transform.localPosition.x - distance;
            if (pos >= target.transform.localPosition.x && pos2 <= target.transform.localPosition.x)
            {
                return true;
            }
        }
        else
        {
            pos = transform.localPosition.x - distance;
            pos2 = transform.localPosition.x + distance;
            if (pos <= target.transform.localPosition.x && pos2 >= target.transform.localPosition.x)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Life is reduced and a label shown every time. While a special attack plays, however, no
    /// knockback is accumulated and no death is triggered here; a later CheckDeath catches life at
    /// 0 or below.
    /// </summary>
    public override void SetDamage(DamageData dd)
    {
        pChara.SetDamage (dd.damage);
        if (dd.is_skill)
        {
            ShowSkillDamageLabel (dd.damage, true);
        }
        else
        {
            ShowDamageLabel (dd.damage, true);
        }

        if (state != MOTION_STATE.SPATTACK)
        {
            pChara.now_kb += dd.stan;

            SetAse ();
            // Overflow past the threshold lengthens the push, and dd is modified in place; e.g. kb
            // 10, now_kb 13 and kb_interval 2 give an interval of 5. Knockback takes priority over
            // death.
            if (pChara.now_kb > pChara.kb)
            {
                dd.kb_interval += pChara.now_kb - pChara.kb;
                SetKB (dd.kb_interval);
            }
            else if (pChara.life <= 0)
            {
                SetDeath ();
            }
        }
    }

    /// <summary>
    /// Death is ignored during knockback; only otherwise do the sound and deathListener fire.
    /// </summary>
    public override void SetDeath()
    {
        if (IsKnockBack())
        {
            return;
        }

        SoundManager.Instance.PlaySE(SoundDefine.SE_NO_LIFE, true);

        if (deathListener != null)
        {
            deathListener.Invoke(gameObject);
        }
    }

    /// <summary>
    /// Compares the landing point with the camera spot for the unit's side. E.g. a unit on this
    /// side at x 300 with interval 4 and dot 50 lands at 100; if GetCharaSpotX returns 150, that
    /// point is past the spot, so a knock-out is reported.
    /// </summary>
    public override void SetKB(int kb_interval)
    {
        if (IsRetreat())
        {
            return;
        }

        bool kb = false;
        float pos = 0;
        float spot = 0;
        if (isOther)
        {
            pos = transform.localPosition.x + kb_interval * Define.BATTLE_FIELD_DOT;
            spot = AutoFocusCamera.GetOtherSpotX(false);
            if(spot < pos)
            {
                kb = true;
            }
        }
        else
        {
            pos = transform.localPosition.x - kb_interval * Define.BATTLE_FIELD_DOT;
            spot = AutoFocusCamera.GetCharaSpotX();
            if (spot > pos)
            {
                kb = true;
            }
        }

        // SetKB moves nothing itself; it only sets the state and notifies the matching listener.
        if (kb)
        {
            state = MOTION_STATE.KNOCKBACK_OUT;
            if (kbOutListener != null)
            {
                kbOutListener(gameObject, kb_interval);
            }
        } else {
            state = MOTION_STATE.KNOCKBACK;
            if (kbListener != null)
            {
                kbListener(gameObject, kb_interval);
            }
        }
    }

    /// <summary>
    /// Both sides are placed at the same BATTLE_CHARA_POINT_X on their lane's y and turned to face
    /// forward. revivalListener is notified only after the unit is deactivated.
    /// </summary>
    public override void StandBy()
    {
        state = MOTION_STATE.STANDBY;
        pChara.isRevival = true;

        Vector3 pos = transform.localPosition;

        if (isOther)
        {
            SetPosition(gameObject, Define.BATTLE_CHARA_POINT_X, Lane.GetLanePos(pChara.lane).y, pos.z, true);
        }
        else
        {
            SetPosition(gameObject, Define.BATTLE_CHARA_POINT_X, Lane.GetLanePos(pChara.lane).y, pos.z, true);
        }

        iTween.Stop(gameObject);
        AddAnimation("1_wait", true);

        Vector3 scale = transform.localScale;

        if (isOther)
        {
            SetScale(gameObject, -1, scale.y, scale.z);
        }
        else
        {
            SetScale(gameObject, 1, scale.y, scale.z);
        }

        gameObject.SetActive(false);

        if (revivalListener != null)
        {
            revivalListener.Invoke(gameObject);
        }
    }

    /// <summary>
    /// Every target must carry EnemySpineEntity. Inactive or dead targets are skipped, and the list
    /// is cleared afterwards so targets are collected anew for the next hit.
    /// </summary>
    public override void ExecAttack (bool isSkill)
    {
        foreach (GameObject target in targetList)
        {
            if (target != null)
            {
                if (target.activeInHierarchy == false)
                {
                    continue;
                }

                EnemySpineEntity ese = target.GetComponent<EnemySpineEntity>();
                if (ese.IsDeath())
                {
                    continue;
                }

                DamageData dd = new DamageData(pChara, ese.pEnemy, isSkill);
                ese.SetDamage(dd);

                if (isSkill)
                {
                    NHSingletonMonoBehaviour<EffectPoolManager>.Instance.ShowHitEffect(target, pData.pSkill.weapon_type, isOther);
                }
                else
                {
                    NHSingletonMonoBehaviour<EffectPoolManager>.Instance.ShowHitEffect(target, pData.weapon_type, isOther);
                }
            }
        }

        targetList.Clear();
    }

    /// <summary>
    /// Follows the same flow against any AbsSpineEntity, so damage goes through the target's own
    /// SetDamage override.
    /// </summary>
    public override void ExecPVPAttack (bool isSkill)
    {
        foreach (GameObject target in targetList)
        {
            if (target != null)
            {
                if (target.activeInHierarchy == false)
                {
                    continue;
                }

                AbsSpineEntity target_ase = target.GetComponent<AbsSpineEntity>();
                if (target_ase.IsDeath())
                {
                    continue;
                }

                DamageData dd = new DamageData(pChara, target_ase.pData, isSkill);
                target_ase.SetDamage(dd);

                if (isSkill)
                {
                    NHSingletonMonoBehaviour<EffectPoolManager>.Instance.ShowHitEffect(target, pData.pSkill.weapon_type, isOther);
                }
                else
                {
                    NHSingletonMonoBehaviour<EffectPoolManager>.Instance.ShowHitEffect(target, pData.weapon_type, isOther);
                }
            }
        }

        targetList.Clear();
    }

    /// <summary>
    /// One bonus of 0–20 is rolled per call (the int overload of Random.Range excludes 21) and
    /// shared by all targets; e.g. atk 50 heals each target for the same value between 50 and 70.
    /// Targets must carry CharaSpineEntity.
    /// </summary>
    public override void ExecHeal (bool isSkill)
    {
        int atk = 0;
        if (isSkill)
        {
            atk = pChara.pSkill.atk;
        }
        else
        {
            atk = pChara.atk;
        }

        atk += Random.Range(0, 21);

        foreach (GameObject target in targetList)
        {
            if (target.activeInHierarchy == false)
            {
                continue;
            }

            CharaSpineEntity cse = target.GetComponent<CharaSpineEntity>();
            cse.pChara.Heal(atk);

            cse.ShowHealLabel(atk, isSkill);

            if (isSkill)
            {
                NHSingletonMonoBehaviour<EffectPoolManager>.Instance.ShowHitEffect(target, pData.pSkill.weapon_type, isOther);
            }
            else
            {
                NHSingletonMonoBehaviour<EffectPoolManager>.Instance.ShowHitEffect(target, pData.weapon_type, isOther);
            }
        }

        targetList.Clear();
    }

    /// <summary>
    /// The default is_se = true applies only to calls made through an AbsSpineEntity reference,
    /// because C# takes defaults from the static type. The method reactivates the unit at its
    /// side's camera spot, restores facing, clears knockback and refreshes the indicator.
    /// </summary>
    public override void Revive(bool is_se) {
        gameObject.SetActive(true);

        Vector3 position = transform.localPosition;

        if (isOther)
        {
            SetPosition (gameObject, AutoFocusCamera.GetOtherSpotX(false), position.y, position.z, true);
        } else {
            SetPosition (gameObject, AutoFocusCamera.GetCharaSpotX(), position.y, position.z, true);
        }

        Vector3 scale = transform.localScale;
        if (isOther)
        {
            SetScale(gameObject, -1, scale.y, scale.z);
        } else {
            SetScale (gameObject, 1, scale.y, scale.z);
        }

        pChara.now_kb = 0;
        SetAse ();
        if (is_se) {
            SoundManager.Instance.PlaySE (SoundDefine.SE_MAP_MOVE);
        }

        state = MOTION_STATE.WAIT;
        AddAnimation ("1_wait", true);
    }
}
