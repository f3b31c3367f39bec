/*
 * Spine-driven visual effect that builds an effect asset through CreateSpineEffect, choosing the
 * asset by name. Most variants offset local z after building. Each Init variant forms the name
 * from a fixed prefix, sometimes followed by a zero-padded number. It sets effect_type in most
 * cases and plays the shared "default" skin with the "animation" motion.
 */
using System.Collections;
using Spine;
using UnityEngine;

public class EffectSpineEntity : SpineGameObject
{
    public int weapon_type;
    public int m_skill_id;

    public enum EffectType{
        NONE,
        SWORD,
        SPEAR,
        BLOW,
        HEAL,
        MAGIC,
        COIN,
        TRESURE,
        BOOST,
        DEATH,
        LILY,
        SKILL,
        SUMMON,
    }

    public EffectType effect_type = EffectType.NONE;

    string skinName = "default";
    string motionName = "animation";

    /// <summary>
    /// Weapon type 0 produces no effect; e.g. weapon type 7 loads effect_007.
    /// </summary>
    public void Init (int weapon_type)
    {
        if (weapon_type == 0)
        {
            return;
        }

        string loadName = "effect_" + weapon_type.ToString("D3");
        CreateSpineEffect(loadName, 1, skinName, motionName);
        AddPositionZ(gameObject, -4, true);
    }

    public void InitSummonEffect() {
        effect_type = EffectType.SUMMON;

        string loadName = "effect_summon";
        CreateSpineEffect (loadName, 1, skinName, motionName);
        AddPositionZ (gameObject, -6, true);
    }

    public void InitDeathEffect() {
        effect_type = EffectType.DEATH;

        string loadName = "effect_defeat";
        CreateSpineEffect (loadName, 1, skinName, motionName);
        AddPositionZ (gameObject, -6, true);
    }

    /// <summary>
    /// Coin and treasure effects keep their current z.
    /// </summary>
    public void InitCoinEffect(int type) {
        effect_type = EffectType.COIN;

        string loadName = "effect_coin_" + type.ToString("D3");
        float z = gameObject.transform.localPosition.z + 1;
        CreateSpineEffect(loadName, 1, skinName, motionName);
    }

    public void InitTresureEffect (int type) {
        effect_type = EffectType.TRESURE;

        string loadName = "effect_tresure_" + type.ToString("D3");
        float z = gameObject.transform.localPosition.z + 1;
        CreateSpineEffect (loadName, 1, skinName, motionName);
    }

    /// <summary>
    /// Runs once while ignoring the time scale, timed from Time.realtimeSinceStartup; MapSelEffect
    /// below does the same with effect_006.
    /// </summary>
    public void InitSkillEffect() {
        effect_type = EffectType.BOOST;

        string loadName = "effect_skill_start";
        CreateSpineEffect(loadName, 1, skinName, motionName);
        AddPositionZ(gameObject, -5, true);

        mSkeletonAnimation.ignoreTimeScale = true;
        mSkeletonAnimation.lastInterval = Time.realtimeSinceStartup;
        mSkeletonAnimation.loop = false;
        mSkeletonAnimation.Reset();
    }

    public void MapSelEffect()
    {
        effect_type = EffectType.BOOST;
        string loadName = "effect_006";
        CreateSpineEffect(loadName, 1, skinName, motionName);
        AddPositionZ(gameObject, -5, true);
        mSkeletonAnimation.ignoreTimeScale = true;
        mSkeletonAnimation.lastInterval = Time.realtimeSinceStartup;
        mSkeletonAnimation.loop = false;
        mSkeletonAnimation.Reset();
    }

    /// <summary>
    /// Drawn at 0.65 scale and looping, with z +1 instead of the negative offsets used elsewhere.
    /// </summary>
    public void InitLilyEffect() {
        string loadName = "effect_lily";
        CreateSpineEffect(loadName, 0.65f, skinName, motionName);
        mSkeletonAnimation.loop = true;
        mSkeletonAnimation.Reset();
        AddPositionZ(gameObject, 1, true);
    }

    void Update ()
    {
    }

    /// <summary>
    /// Waits between one and two frames' worth of seconds at the target frame rate (e.g. 1/60 to
    /// 2/60 s at 60 fps), then builds the effect and sets its destruction timer.
    /// </summary>
    IEnumerator CreateEffectDelay (string loadName, float size, string skinName, string motionName, float z)
    {
        float frameTime = 1.0f / Application.targetFrameRate;
        yield return new WaitForSeconds ( Random.Range (frameTime, frameTime * 2) );
        CreateSpineEffect(loadName, size, skinName, motionName);
        AddPositionZ(gameObject, z, true);
        SetDestroyDuration();
    }

    public void InitSpEffect (int m_skill_id)
    {
        // Skill ids are padded to four digits (e.g. 12 gives sp_effect_0012) and drawn at 0.45
        // scale. On devices reporting under 1024 MB of memory, unused assets are unloaded right
        // after loading.
        string loadName = "sp_effect_" + m_skill_id.ToString("D4");
        CreateSpineEffect(loadName, 0.45f, skinName, motionName);
        AddPositionZ(gameObject, -15, true);
        if (SystemInfo.systemMemorySize < 1024) {
            Resources.UnloadUnusedAssets();
        }
    }
}
