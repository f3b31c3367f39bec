/*
 * Wraps an After Effects animation as a curtain. Close plays forward from frame 0 and Open plays
 * backward from the last frame. SetClosed jumps to the last frame without playing, and ResetCurtin
 * returns to frame 0 in the forward direction.
 */
using UnityEngine;
using NorveRio;

/// -----------------------------------------------------------------------------------
/// CurtinAEDirection.cs
/// -----------------------------------------------------------------------------------
public class CurtinAEDirection : NHGameObject
{

	public AfterEffectAnimation anim;

	void Awake ()
	{
		anim.currentFrame = 0;
		anim.PlayBackwards = false;
	}

	public void Open ()
	{
		anim.GoToAndStop (anim.totalFrames - 1);
		anim.PlayBackwards = true;
		anim.Play ();
	}

	public void Close ()
	{
        
		anim.GoToAndStop (0);
		anim.PlayBackwards = false;
		anim.Play ();
	}

	public void SetClosed ()
	{
		anim.GoToAndStop (anim.totalFrames - 1);
	}

	public void ResetCurtin ()
	{
		anim.currentFrame = 0;
		anim.PlayBackwards = false;

	}
}
