/*
 * Plays short animated effects at a target's position: coin and treasure effects are reused from
 * two queues, and hit, death, skill, SP, summon and UI effects are created and destroyed each
 * time. Awake loads the entity prefab, and Start fills the queues only in the quest, online and
 * tutorial battle scenes. In any other scene ShowCoinEffect and ShowTresureEffect find an empty
 * queue and do nothing. Each Show method positions and activates the entity, sets up or replays
 * its Spine animation, and starts a coroutine. That coroutine despawns or destroys the entity
 * after GetMotionDuration of the shared animation_name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffectPoolManager : NHSingletonMonoBehaviour<EffectPoolManager>
{
	GameObject effectSpineEntity;

	Queue<EffectSpineEntity> effectCoinPool = new Queue<EffectSpineEntity>();
	Queue<EffectSpineEntity> effectTresurePool = new Queue<EffectSpineEntity>();

	/// <summary>
	/// Excluded from Unity serialization, so it always starts false; when set, ShowSPEffect puts
	/// its effect on layer 0 (Unity's Default layer).
	/// </summary>
	[System.NonSerialized]
	public bool isDefault;

	/// <summary>
	/// How many copies of each pooled kind Init makes, and so the most coin or treasure effects
	/// that can be on screen at once; a ninth request while eight are playing is dropped.
	/// </summary>
	private int poolsize = 8;

	/// <summary>
	/// Shared by every Show method to pick the clip to play and to time its removal.
	/// </summary>
	private string animation_name = "animation";

	void Awake()
	{
		if (this != Instance) {
			Destroy(this);
			return;
		}

		// Singleton duplicates returned above, so only the kept instance loads the template every
		// CreateEffect call builds from.
		effectSpineEntity = Resources.Load ("Prefabs/Entity/EffectSpineEntity") as GameObject;
	}


	// Use this for initialization
	void Start () {
		// Pools are built only for these three battle scenes; elsewhere both queues stay empty.
		if (NHSingletonMonoBehaviour<SceneManager>.Instance.mScene.NowScene.scene == Define.SCENE_QUEST_BATTLE ||
			NHSingletonMonoBehaviour<SceneManager>.Instance.mScene.NowScene.scene == Define.SCENE_ONLINE_BATTLE ||
			NHSingletonMonoBehaviour<SceneManager>.Instance.mScene.NowScene.scene == Define.SCENE_TUTORIAL_BATTLE) {
			StartCoroutine (Init ());
		}
	}

	/// <summary>
	/// Builds one configured coin template (InitCoinEffect(4)) and one treasure template
	/// (InitTresureEffect(1)). It then clones each poolsize times, yielding a frame between
	/// creations so the work is spread out. With poolsize 8 that is 1 + 8 × 3 = 25 frames. Until it
	/// finishes, coin or treasure requests may find the queue empty.
	/// </summary>
	IEnumerator Init()
	{
		var effectCoin = CreateEffect();
		effectCoin.InitCoinEffect(4);
		yield return null;

		var effectTresure = CreateEffect();
		effectTresure.InitTresureEffect(1);

		// Each clone goes through DespawnEffect so it is deactivated, reset and queued by its own
		// effect_type, exactly as a used effect would be.
		for (int i = 0; i < poolsize; ++i) {
			yield return null;
			DespawnEffect (CreateGameObject (effectCoin.gameObject, gameObject).GetComponent<EffectSpineEntity>());
			yield return null;
			DespawnEffect (CreateGameObject (effectTresure.gameObject, gameObject).GetComponent<EffectSpineEntity>());
			yield return null;
		}

		// The templates are only sources for the clones and are never queued themselves, so they
		// are removed once the loop ends.
		Destroy (effectCoin.gameObject);
		Destroy (effectTresure.gameObject);

	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Returns null when the queue for the kind is empty or the kind is not COIN or TRESURE;
	/// callers treat null as "show nothing".
	/// </summary>
	EffectSpineEntity SpawnEffect(EffectSpineEntity.EffectType effect_type)
	{
		EffectSpineEntity ret = null;
		switch (effect_type) {
		case EffectSpineEntity.EffectType.COIN:
			if (effectCoinPool.Count > 0) {
				ret = effectCoinPool.Dequeue();
			}
			break;
		case EffectSpineEntity.EffectType.TRESURE:
			if (effectTresurePool.Count > 0) {
				ret = effectTresurePool.Dequeue();
			}
			break;
		}
		return ret;
	}

	/// <summary>
	/// Returns an effect to its queue after undoing a mirror flip by making x scale positive and
	/// moving it to layer 5 (Unity's UI layer). Only COIN and TRESURE entities are enqueued; any
	/// other type is just deactivated.
	/// </summary>
	void DespawnEffect(EffectSpineEntity effect)
	{
		Vector3 tmpScale = effect.transform.localScale;
		effect.transform.localScale = new Vector3 (Mathf.Abs(tmpScale.x), tmpScale.y, tmpScale.z);
		effect.gameObject.layer = 5;

		effect.gameObject.SetActive (false);

		switch (effect.effect_type) {
		case EffectSpineEntity.EffectType.COIN:
			effectCoinPool.Enqueue (effect);
			break;
		case EffectSpineEntity.EffectType.TRESURE:
			effectTresurePool.Enqueue (effect);
			break;
		}
	}

	/// <summary>
	/// Paired with the pooled effects: they are reused after their clip ends instead of destroyed.
	/// </summary>
	IEnumerator DespawnDelay(EffectSpineEntity effect, float duration)
	{
		yield return new WaitForSeconds (duration);
		DespawnEffect (effect);
	}

	EffectSpineEntity CreateEffect()
	{
		return CreateGameObject (effectSpineEntity, gameObject).GetComponent <EffectSpineEntity>();
	}

	/// <summary>
	/// Paired with the one-off effects, which are not kept after playing.
	/// </summary>
	IEnumerator DestroyDelay(EffectSpineEntity effect, float duration)
	{
		yield return new WaitForSeconds (duration);
		Destroy (effect.gameObject);
	}

	/// <summary>
	/// Uses localPosition, so target and effect are assumed to share a parent space.
	/// </summary>
	public void ShowCoinEffect(GameObject target, int type)
	{
		if (target == null) {
			return;
		}

		// A null here means all pooled coins are in use or not built yet, and the call is skipped.
		EffectSpineEntity effect = SpawnEffect(EffectSpineEntity.EffectType.COIN);
		if (effect == null) {
			return;
		}
		effect.transform.localPosition = target.transform.localPosition;
		effect.gameObject.SetActive (true);

		// A pooled coin already has its skeleton, so it is rewound and replayed rather than set up
		// again.
		if (effect.GetComponent<SkeletonAnimation> () != null) {
			if (effect.effect_type == EffectSpineEntity.EffectType.COIN) {
				effect.ResetAnimation ();
				effect.PlayAnimation (animation_name, false);
			} else {
				effect.InitCoinEffect (type);
			}
		} else {
			effect.InitCoinEffect (type);
		}

		// Unlike the other Show methods, this one does not reset animation_name first, so the
		// despawn delay uses whatever name was last set.
		StartCoroutine(DespawnDelay (effect, effect.GetMotionDuration(animation_name)));
	}

	/// <summary>
	/// Same flow as ShowCoinEffect, but on the treasure queue.
	/// </summary>
	public void ShowTresureEffect(GameObject target, int type)
	{
		if (target == null) {
			return;
		}

		EffectSpineEntity effect = SpawnEffect(EffectSpineEntity.EffectType.TRESURE);
		if (effect == null) {
			return;
		}
		effect.transform.localPosition = target.transform.localPosition;
		effect.gameObject.SetActive (true);

		animation_name = "animation";

		// A treasure entity is replayed as is, without ResetAnimation; only a different type is
		// rebuilt through ResetSkeleton and InitTresureEffect.
		if (effect.GetComponent<SkeletonAnimation> () != null) {
			if (effect.effect_type == EffectSpineEntity.EffectType.TRESURE) {
				effect.PlayAnimation (animation_name, false);
			} else {
				effect.ResetSkeleton ();
				effect.InitTresureEffect (type);
			}
		} else {
			effect.InitTresureEffect (type);
		}

		StartCoroutine(DespawnDelay (effect, effect.GetMotionDuration(animation_name)));
	}

	/// <summary>
	/// Creates a fresh, non-pooled effect each call.
	/// </summary>
	public void ShowHitEffect(GameObject target, int weapon_type, bool is_flip)
	{
		if (target == null) {
			return;
		}

		// Weapon type 0 produces no hit effect.
		if (weapon_type == 0) {
			return;
		}

		EffectSpineEntity effect = CreateEffect ();
		effect.transform.localPosition = target.transform.localPosition;
		effect.gameObject.SetActive (true);

		// Negating x scale mirrors the effect horizontally.
		if (is_flip) {
			Vector3 tmpScale = effect.transform.localScale;
			effect.transform.localScale = new Vector3 (-tmpScale.x, tmpScale.y, tmpScale.z);
		}

		animation_name = "animation";

		// The skeleton is rebuilt only when the entity's weapon_type differs from the requested
		// one; for a fresh entity that depends on what the prefab's defaults are.
		if (effect.GetComponent<SkeletonAnimation> () != null) {
			if (effect.weapon_type == weapon_type) {
				effect.PlayAnimation (animation_name, false);
			} else {
				effect.ResetSkeleton ();
				effect.Init (weapon_type);
			}
		} else {
			effect.Init (weapon_type);
		}

		// Destroyed rather than despawned, since hit effects are created per call.
		StartCoroutine(DestroyDelay (effect, effect.GetMotionDuration(animation_name)));
	}

	/// <summary>
	/// Only this method checks CreateEffect for null; the others use its result directly.
	/// </summary>
	public void ShowDeathEffect(GameObject target)
	{
		if (target == null) {
			return;
		}

		EffectSpineEntity effect = CreateEffect ();

		if (effect == null) {
			return;
		}
		effect.transform.localPosition = target.transform.localPosition;
		effect.gameObject.SetActive (true);

		animation_name = "animation";

		if (effect.GetComponent<SkeletonAnimation> () != null) {
			if (effect.effect_type == EffectSpineEntity.EffectType.DEATH) {
				effect.PlayAnimation (animation_name, false);
			} else {
				effect.ResetSkeleton ();
				effect.InitDeathEffect ();
			}
		} else {
			effect.InitDeathEffect ();
		}


		StartCoroutine(DestroyDelay (effect, effect.GetMotionDuration(animation_name)));
	}

	/// <summary>
	/// Positioned in world space, unlike the hit, death and SP effects, which copy localPosition.
	/// </summary>
	public void ShowSkillEffect(GameObject target)
	{
		if (target == null) {
			return;
		}

		EffectSpineEntity effect = CreateEffect ();
		effect.transform.position = target.transform.position;
		effect.gameObject.SetActive (true);

		animation_name = "animation";

		if (effect.GetComponent<SkeletonAnimation> () != null) {
			if (effect.effect_type == EffectSpineEntity.EffectType.BOOST) {
				effect.PlayAnimation (animation_name, false);
			} else {
				effect.ResetSkeleton ();
				effect.InitSkillEffect ();
			}
		} else {
			effect.InitSkillEffect ();
		}
		// Set after initialisation so the Default layer (0) wins over any layer the init step
		// assigns.
		effect.gameObject.layer = 0;

		StartCoroutine(DestroyDelay (effect, effect.GetMotionDuration(animation_name)));
	}

	/// <summary>
	/// Always resets the skeleton and re-initialises from m_skill_id, because SP effects vary per
	/// skill.
	/// </summary>
	public void ShowSPEffect(GameObject target, int m_skill_id, bool is_flip, bool is_full)
	{
		if (target == null) {
			return;
		}

		EffectSpineEntity effect = CreateEffect ();

		effect.transform.localPosition = target.transform.localPosition;
		effect.gameObject.SetActive (true);
		// isDefault puts the effect on layer 0 instead of the prefab's layer.
		if (isDefault) 
		{
			effect.gameObject.layer = 0;
		}

		animation_name = "animation";

		if (effect.GetComponent<SkeletonAnimation> () != null) {
			effect.ResetSkeleton ();
			effect.InitSpEffect (m_skill_id);

		} else {
			effect.InitSpEffect (m_skill_id);
		}

		// Full-screen SP effects are placed from the camera's local position with x negated, 50
		// added to y and 50 subtracted from z. For example, camera (120, 0, 0) gives (-120, 50,
		// -50).
		if (is_full) {
			Vector3 pos = AutoFocusCamera.GetLocalPosition ();
			SetPosition (effect.gameObject, -pos.x, pos.y + 50, pos.z-50, true);
		}

		// Mirroring is applied after any full-screen placement, so it affects scale only, not the
		// chosen position.
		Vector3 tmpScale = effect.transform.localScale;
		if (is_flip) {
			effect.transform.localScale = new Vector3 (-tmpScale.x, tmpScale.y, tmpScale.z);
		} 

		StartCoroutine(DestroyDelay (effect, effect.GetMotionDuration(animation_name)));
	}

	public void ShowSummonEffect(GameObject target)
	{
		if (target == null) {
			return;
		}

		EffectSpineEntity effect = CreateEffect ();
		effect.transform.position = target.transform.position;
		effect.gameObject.SetActive (true);

		animation_name = "animation";

		if (effect.GetComponent<SkeletonAnimation> () != null) {
			if (effect.effect_type == EffectSpineEntity.EffectType.SUMMON) {
				effect.PlayAnimation (animation_name, false);
			} else {
				effect.ResetSkeleton ();
				effect.InitSummonEffect ();
			}
		} else {
			effect.InitSummonEffect ();
		}

		StartCoroutine(DestroyDelay (effect, effect.GetMotionDuration(animation_name)));
	}

	/// <summary>
	/// Returns the clip length so the caller can wait for the effect to finish; a null target
	/// returns 0 and shows nothing.
	/// </summary>
	public float ShowUIEffect(GameObject target, Vector3 offset)
	{
		if (target == null) {
			return 0.0f;
		}

		EffectSpineEntity effect = CreateEffect ();
		effect.transform.position = target.transform.position;
		effect.transform.position += offset;
		effect.gameObject.SetActive (true);

		animation_name = "animation";

		// The entity is set up through MapSelEffect rather than a type-specific Init call.
		effect.MapSelEffect ();
		effect.gameObject.layer = target.layer;

		// The same duration drives both the destroy delay and the return value, so the caller's
		// wait matches the effect's lifetime.
		float duration = effect.GetMotionDuration (animation_name);

		StartCoroutine(DestroyDelay (effect, duration));

		return duration;
	}
}
