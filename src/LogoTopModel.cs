using NorveRio;
using System.Collections;
using UnityEngine;

/// <summary>
/// Fades the logo in, holds it, fades it out, then raises endLogoListener.
/// </summary>
public class LogoTopModel : NHGameObject
{
	public delegate void EndLogoListener ();
	public event EndLogoListener endLogoListener;
	
	public GameObject logoSprite;
	
	private bool isSkip;
	
	public float logoAlphaTime = 2.0f;

	public LogoTopModel ()
	{
		
	}
	
	// Use this for initialization
	void Awake ()
	{
		StartCoroutine ( WaitLogo ());
		StartCoroutine ( ShowLogo ());
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void OnTap ()
	{
		isSkip = true;
	}
	
	/// <summary>
	/// Polls for a tap in 20 steps over logoAlphaTime. A tap after this window is seen only by
	/// ShowLogo.
	/// </summary>
	private IEnumerator WaitLogo ()
	{
		int fps = 20;
		for (int i=0; i < fps; ++i)
		{
			if (isSkip)
			{
				SendListener ();
				yield break;
			}
			yield return new WaitForSeconds (logoAlphaTime / fps);
		}
	}
	
	private IEnumerator ShowLogo ()
	{
		// Waits one frame so the tween component is set up before it is driven.
		yield return null;
		logoSprite.GetComponentInChildren<TweenAlpha> ().enabled = true;
		logoSprite.GetComponentInChildren<TweenAlpha> ().duration = logoAlphaTime;
		logoSprite.GetComponentInChildren<TweenAlpha> ().PlayForward ();
		yield return new WaitForSeconds(logoAlphaTime * 2);
		
		// Both coroutines can call SendListener, so the listener may fire twice after a skip.
		if (isSkip)
		{
			SendListener ();
			yield break;
		}
		logoSprite.GetComponentInChildren<TweenAlpha> ().PlayReverse ();
		yield return new WaitForSeconds(logoAlphaTime);
		SendListener ();
	}
	
	private void SendListener ()
	{
		if (endLogoListener != null)
			endLogoListener ();
	}
}
