/*
 * Plays a timed cut-in sequence. It waits 0.3 s, moves cutinObj, holds for 0.6 s, moves it again
 * and waits another 0.4 s, adding up to 1.7 s. At the end it calls listener.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using NorveRio;

public class LilyCutIndirection : NHGameObject
{
	public delegate void EndListener();
	public EndListener listener;
	public GameObject cutinObj;
	public GameObject cutinIcon;

	/// <summary>
	/// Each call starts an independent sequence.
	/// </summary>
	public void Show()
	{
		StartCoroutine( ExecAnimation() );
	}

	private IEnumerator ExecAnimation()
	{
		float time = 0f;

		Vector3 from = Vector3.zero;
		Vector3 to = Vector3.zero;

		// 最初の一瞬黒い
		time = 0.3f;
		yield return StartCoroutine( WaitForSecondsIgnoreTimeScale( time ) );

		// 一瞬出てくる
		time = 0.2f;
		AddMoveToIgnoreTimeScale( cutinObj, 1136, 0, time, iTween.EaseType.linear );
		yield return StartCoroutine( WaitForSecondsIgnoreTimeScale( time ) );

		// 表示
		time = 0.6f;
		yield return StartCoroutine( WaitForSecondsIgnoreTimeScale( time ) );

		// 消す
		time = 0.2f;
		AddMoveToIgnoreTimeScale( cutinObj, 1136, 0, time, iTween.EaseType.linear );
		yield return StartCoroutine( WaitForSecondsIgnoreTimeScale( time ) );

		// 黒
		time = 0.4f;
		yield return StartCoroutine( WaitForSecondsIgnoreTimeScale( time ) );

		// The listener is optional, and a null listener just ends the sequence silently.
		if( listener != null )
		{
			listener();
		}
	}
}
