// Stand-in for the After Effects importer: an animation of numbered frames played by time, and its sprite footage.
using System;
using UnityEngine;

public class EventDispatcher : MonoBehaviour { }

public class AESprite : EventDispatcher { }

public class AEFootage : AESprite { }

public class AESpriteFootage : AEFootage
{
	// Project addition: the footage shows another sprite.
	public void SetSprite(Sprite s) { GetComponent<SpriteRenderer>().sprite = s; }
}

public class AfterEffectAnimation : EventDispatcher
{
	const float FrameTime = 1f / 30f;
	// A second and a half: past the highest frame callers cue in a played timeline (the gacha circle's 40, looping from 41).
	const int Frames = 45;
	public Action OnAnimationComplete;
	public Action<int> OnEnterFrame;
	public bool Loop;
	public bool PlayBackwards;
	public int currentFrame;
	bool playing;
	float elapsed;

	public int totalFrames { get { return Frames; } }

	public GameObject spritesHolder
	{
		get
		{
			Transform t = transform.FindChild("SpritesHolder");
			if (t == null)
			{
				t = new GameObject("SpritesHolder").transform;
				t.parent = transform;
			}
			return t.gameObject;
		}
	}

	public virtual void OnAnimationDataChange(string s) { GoToAndStop(0); }

	public void Play()
	{
		playing = true;
		elapsed = 0f;
	}

	public void GoToAndPlay(int index)
	{
		Play();
		EnterFrame(index);
	}

	public void GoToAndStop(int index)
	{
		playing = false;
		EnterFrame(index);
	}

	void EnterFrame(int index)
	{
		currentFrame = index;
		if (OnEnterFrame != null) OnEnterFrame(index);
	}

	// One frame each 1/30 s of game time; past the last frame (the first when backwards) it completes, and a loop starts over.
	void Update()
	{
		if (playing) elapsed += Time.deltaTime;
		while (playing && elapsed >= FrameTime)
		{
			elapsed -= FrameTime;
			int next = currentFrame + (PlayBackwards ? -1 : 1);
			if (next >= 0 && next < Frames)
			{
				EnterFrame(next);
				continue;
			}
			playing = Loop;
			if (Loop) EnterFrame(PlayBackwards ? Frames - 1 : 0);
			if (OnAnimationComplete != null) OnAnimationComplete();
		}
	}
}
