/*
 * Shared base for Spine-drawn battle units. It holds the unit's data (pData), the side flag
 * isOther and the unit kind, and declares the motion, reach, damage and attack steps that each
 * concrete unit implements. Attacks happen in two phases: AddTarget collects up to GetTargetNum
 * targets into targetList, and the subclass's Exec methods later consume and clear that list. The
 * label helpers spawn a DamageLabel beside the unit, while SetLifeBar and SetAse create one child
 * life bar and one child indicator on first use and refresh them from pData. PutBaseEvent turns
 * Spine events of the form se[n] into extra sound effects.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;

public abstract class AbsSpineEntity : SpineGameObject
{
    /** ダメージラベル */
    public GameObject damageLabel;

    /** AseEntity */
    public GameObject aseEntity;
    /// <summary>
    /// Instance of aseEntity, created on the first SetAse call and reused by every later call.
    /// </summary>
    GameObject ase;

    /** エフェクトSpineEntity */
    public GameObject effectSpineEntity;

    /** LifeBarEntity */
    public GameObject lifeBarEntity;
    /// <summary>
    /// Instance of lifeBarEntity, created by SetLifeBar at most once.
    /// </summary>
    GameObject LifeBar;

    /** パーティデータ */
    public PBaseChara pData;

    /** 敵フラグ */
    public bool isOther = false;

    /// <summary>
    /// Each subclass sets this in Init; SetLifeBar reverses the bar only for BOSS.
    /// </summary>
    public enum EntityType {
        NONE,
        CHARA,
        PET,
        ENEMY,
        BOSS,
    }
    public EntityType entity_type = EntityType.NONE;

    public abstract void Init(PBaseChara pData);
    public abstract void Event(Spine.AnimationState state, int trackIndex, Spine.Event e);
    public abstract void Wait();
    public abstract void Run();
    public abstract void Attack();
    public abstract void SpAttack();
    public abstract void Retreat();
    public abstract void KnockBack(int kb_interval);
    public abstract void KnockBackOut(int kb_interval);
    public abstract bool CheckReach(GameObject target, bool isSkill);
    public abstract bool CheckHealReach (GameObject target, bool isSkill);
    public abstract void SetDamage(DamageData dd);
    public abstract void SetDeath();
    public abstract void SetKB(int kb_interval);
    public abstract void StandBy();
    public abstract void ExecAttack (bool isSkill);
    public abstract void ExecPVPAttack (bool isSkill);
    public abstract void ExecHeal (bool isSkill);
    public abstract void Revive(bool is_se = true);

    /** 攻撃対象格納用 */
    protected List<GameObject> targetList = new List<GameObject>();

    /// <summary>
    /// Returns true for a unit already in a death state. For a unit whose life has fallen to 0 or
    /// below, it also calls SetDeath as a side effect, so calling it at the start of a motion both
    /// blocks that motion and starts death handling.
    /// </summary>
    public bool CheckDeath()
    {
        if (IsDeath())
        {
            return true;
        }
        else if (pData.life <= 0)
        {
            SetDeath();
            return true;
        }

        return false;
    }

    public int GetLife()
    {
        return pData.life;
    }

    public int GetMaxLife()
    {
        return pData.maxLife;
    }

    /// <summary>
    /// True only while a special attack is playing and life is exactly 0; negative life does not
    /// count.
    /// </summary>
    public bool IsOnSkillNoLife()
    {
        if (IsSPAttack() && pData.life == 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The target is silently dropped once the list holds as many entries as the normal or skill
    /// limit allows; with a limit of 0, nothing is ever added.
    /// </summary>
    public void AddTarget (GameObject target, bool isSkill)
    {
        if (CheckTargetNum(isSkill)) {
            targetList.Add(target);
        }
    }

    public List<GameObject> GetTargetList ()
    {
        return targetList;
    }

    public bool CheckTargetNum (bool isSkill)
    {
        if (targetList.Count < GetTargetNum(isSkill)) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Skill attacks read the limit from pData.pSkill, normal attacks from pData.target_num.
    /// </summary>
    public int GetTargetNum (bool isSkill)
    {
        int target_num = 0;
        if(isSkill){
            target_num = pData.pSkill.target_num;
        }else{
            target_num = pData.target_num;
        }
        return target_num;
    }

    public void ShowDamageLabel(int damage, bool isEnemy)
    {
        // Labels show when the preference key is absent; only a stored false suppresses them. The
        // two methods below use the same check.
        if (PlayerPrefsUtil.CheckKey(Define.PREFS_KEY_ON_DAMAGE))
        {
            if (!PlayerPrefsUtil.LoadBool(Define.PREFS_KEY_ON_DAMAGE))
            {
                return;
            }
        }

        // The label is created under this unit's parent, not under the unit, and placed once at
        // the unit's current local position.
        GameObject prefab = CreateGameObject(damageLabel, transform.parent.gameObject);
        prefab.transform.localPosition = transform.localPosition;

        // Type 2 is used for this side and 1 for the other side; skill damage uses 3 and healing
        // uses 4 below.
        int type = 2;

        if (isOther)
        {
            type = 1;
        }

        prefab.GetComponent<DamageLabel>().Init(damage, type);
    }

    public void ShowSkillDamageLabel(int damage, bool isEnemy)
    {
        if (PlayerPrefsUtil.CheckKey(Define.PREFS_KEY_ON_DAMAGE))
        {
            if (!PlayerPrefsUtil.LoadBool(Define.PREFS_KEY_ON_DAMAGE))
            {
                return;
            }
        }
        GameObject prefab = CreateGameObject(damageLabel, transform.parent.gameObject);
        prefab.transform.localPosition = transform.localPosition;
        const int type = 3;
        prefab.GetComponent<DamageLabel>().Init(damage, type);
    }

    public void ShowHealLabel(int heal, bool isSkill)
    {
        if (PlayerPrefsUtil.CheckKey(Define.PREFS_KEY_ON_DAMAGE))
        {
            if (!PlayerPrefsUtil.LoadBool(Define.PREFS_KEY_ON_DAMAGE))
            {
                return;
            }
        }

        GameObject prefab = CreateGameObject(damageLabel, transform.parent.gameObject);
        prefab.transform.localPosition = transform.localPosition;

        const int type = 4;

        prefab.GetComponent<DamageLabel>().Init(heal, type);
    }

    /// <summary>
    /// Creates the bar as a child on the first call, reversed for bosses; every call then pushes
    /// the current pData into it.
    /// </summary>
    protected void SetLifeBar() {
        if (LifeBar == null) {
            LifeBar = CreateGameObject(lifeBarEntity, gameObject);
            if (entity_type == EntityType.BOSS) {
                LifeBar.GetComponent<LifeBarEntity>().SetReverse();
            }
        }
        LifeBar.GetComponent<LifeBarEntity>().SetLife(pData);
    }

    /// <summary>
    /// The lily effect is parented to the target itself at the fixed local offset (-44, 114), with
    /// layer 0.
    /// </summary>
    public void ShowLilyEffect(GameObject _target) {
        GameObject prefab = CreateGameObject(effectSpineEntity, _target);
        prefab.layer = 0;

        SetPosition(prefab, -44, 114, 0, true);
        prefab.GetComponent<EffectSpineEntity>().InitLilyEffect();
    }

    /// <summary>
    /// Places the effect beside the target, as a sibling under the target's parent at the target's
    /// local position.
    /// </summary>
    GameObject CreateEffect(GameObject _target) {
        GameObject _prefab = CreateGameObject(effectSpineEntity, _target.transform.parent.gameObject);
        Vector3 _position = _target.transform.localPosition;

        SetPosition(_prefab, _position.x, _position.y, _position.z, true);

        return _prefab;
    }

    /// <summary>
    /// Shows the remaining value kb - now_kb; e.g. kb 10 and now_kb 4 show 6. The (-80, 130) offset
    /// is applied only when the indicator is created.
    /// </summary>
    public void SetAse() {
        if (ase == null) {
            ase = CreateGameObject(aseEntity, gameObject);
            AddPositionX(ase, -80, true);
            AddPositionY(ase, 130, true);
        }
        ase.GetComponent<AseEntity>().SetAse(pData.kb - pData.now_kb);
    }

    public void PutBaseEvent(Spine.Event e) {
        Debug.Log (e.ToString ());
        // Example: an event whose text is se[12] splits on the brackets into "se" and "12", so
        // excode[1] parses to 12 and PlayExSE(12) is played.
        if (e.ToString ().Substring (0, 3) == "se[") {
            int start_index = e.ToString ().IndexOf ("[");
            int end_index = e.ToString ().IndexOf ("]");
            if (start_index < 0 || end_index < 0) {
                Debug.LogError(e.ToString());
            } else {
                Debug.Log (e.ToString ());
                string[] delimit = {"[", "]"};
                string[] excode = e.ToString ().Split (delimit, System.StringSplitOptions.RemoveEmptyEntries);

                int se_no = int.Parse (excode[1]);

                SoundManager.Instance.PlayExSE (se_no);
            }
        }
    }
}
