/*
 * Detects a press held longer than half a second. OnPress records the press time, Update fires
 * OnLongTap once when the hold passes the threshold, and the release after a long tap fires
 * OnTapRelease.
 */
using System;
using UnityEngine;

public class LongTap : MonoBehaviour
{
	private float lastTap;
	private bool tapFlg;
	private bool longTapFlg;
	public Action OnLongTap = () => {};
	public Action OnTapRelease = () => {};
	private float longTapDuration = 0.5f;

	private void OnPress( bool isDown )
	{
		if ( isDown == true )
		{
			tapFlg = true;
			lastTap = Time.realtimeSinceStartup;
		}
		else
		{
			tapFlg = false;
			if( longTapFlg == true )
			{
				longTapFlg = false;
				OnTapRelease();
			}
		}
	}

	private void Update()
	{
		if( tapFlg == true &&
			Time.realtimeSinceStartup - lastTap > longTapDuration )
		{
			// Clearing tapFlg stops repeat firing while the press is still held. A short press
			// just clears it on release, with no callback.
			tapFlg = false;
			longTapFlg = true;
			OnLongTap();
		}
	}
}
