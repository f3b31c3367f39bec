// Stand-in for spine-unity 2: the skeleton assets built at run time and the component that plays them by time.
using UnityEngine;

public class AtlasAsset : ScriptableObject
{
	public TextAsset atlasFile;
	public Material[] materials;
}

public class SkeletonDataAsset : ScriptableObject
{
	public AtlasAsset atlasAsset;
	public TextAsset skeletonJSON;
	public float scale = 1f;
	Spine.SkeletonData skeletonData;
	Spine.AnimationStateData stateData;

	// Read once from the skeleton JSON; without it the data is a blank placeholder.
	public Spine.SkeletonData GetSkeletonData(bool quiet)
	{
		if (skeletonData == null)
		{
			skeletonData = Spine.SkeletonData.Read(skeletonJSON == null ? null : skeletonJSON.text);
			stateData = new Spine.AnimationStateData(skeletonData);
		}
		return skeletonData;
	}

	public Spine.AnimationStateData GetAnimationStateData()
	{
		GetSkeletonData(false);
		return stateData;
	}
}

public class SkeletonRenderer : MonoBehaviour
{
	public SkeletonDataAsset skeletonDataAsset;
	public string initialSkinName;

	// A copy (Instantiate) builds its state from the data again.
	void Awake() { Reset(); }

	public virtual void Reset()
	{
		if (skeletonDataAsset != null) skeletonDataAsset.GetSkeletonData(false);
	}
}

public class SkeletonAnimation : SkeletonRenderer
{
	public bool loop;
	public float timeScale = 1f;
	// Project additions: with ignoreTimeScale the clock is real time since lastInterval, so the skeleton plays while the game is paused.
	public bool ignoreTimeScale;
	public float lastInterval;
	public Spine.AnimationState state;
	string animationName;

	public string AnimationName
	{
		get
		{
			Spine.TrackEntry entry = state == null ? null : state.GetCurrent(0);
			return entry == null ? null : entry.ToString();
		}
		set
		{
			if (animationName == value) return;
			animationName = value;
			if (state == null) return;
			if (string.IsNullOrEmpty(value)) state.ClearTracks();
			else state.SetAnimation(0, value, loop);
		}
	}

	// A fresh state on the data, playing AnimationName with loop.
	public override void Reset()
	{
		base.Reset();
		if (skeletonDataAsset == null) return;
		state = new Spine.AnimationState(skeletonDataAsset.GetAnimationStateData());
		if (!string.IsNullOrEmpty(animationName)) state.SetAnimation(0, animationName, loop);
	}

	void Update()
	{
		if (state == null) return;
		float delta = Time.deltaTime;
		if (ignoreTimeScale)
		{
			float now = Time.realtimeSinceStartup;
			delta = now - lastInterval;
			lastInterval = now;
		}
		state.Update(delta * timeScale);
	}
}
