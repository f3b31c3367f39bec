/*
 * Plays the login stamp effect once on Start. The stamp's sprite animation is enabled while the
 * star sprites, first made fully transparent, spin and move outward from the centre, fading in and
 * then out. Every tween is started without waiting on it, and the coroutine only pauses 0.8
 * seconds between the two movement phases.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoginStampAnimation : NorveRio.NHGameObject
{
	public UISprite stampSprite;
	public List<UISprite> starSpriteList = new List<UISprite> ();
	
	// Use this for initialization.
	void Start ()
	{
		
		foreach (UISprite sprite in starSpriteList) {
			sprite.color = new Color (1f, 1f, 1f, 0f);
		}
		
		StartCoroutine (ExecAnimation ());
	}
	
	// Update is called once per frame.
	void Update ()
	{
	
	}
	
	IEnumerator ExecAnimation ()
	{
		stampSprite.GetComponent <UISpriteAnimation> ().enabled = true;
		
		float time = 1f;
		Vector3 from = new Vector3 (0f, 0f, 0f);
		Vector3 to = new Vector3 (0f, 0f, 360f);
		// The 1-second spin starts together with the 0.3-second move, so it is still running when
		// the second phase begins at 0.8 seconds.
		for (int i = 0; i < starSpriteList.Count; i ++) {
			SetRotateTween (starSpriteList [i], from, to, time);
		}
		
		
		time = 0.3f;
		// Indices 0 to 3 are used directly, so starSpriteList needs at least four entries, one per
		// diagonal.
		SetMoveTo (starSpriteList [0].gameObject, -76f, 76f, time, iTween.EaseType.linear);
		SetMoveTo (starSpriteList [1].gameObject, 76f, 76f, time, iTween.EaseType.linear);
		SetMoveTo (starSpriteList [2].gameObject, -76f, -76f, time, iTween.EaseType.linear);
		SetMoveTo (starSpriteList [3].gameObject, 76f, -76f, time, iTween.EaseType.linear);
		
		for (int i = 0; i < starSpriteList.Count; i ++) {
			SetAlphaTween (starSpriteList [i], 0f, 1f, time);
		}
		
		time = 0.8f;
		yield return new WaitForSeconds (time);
		
		time = 0.2f;
		
		SetMoveTo (starSpriteList [0].gameObject, -106f, 106f, time, iTween.EaseType.linear);
		SetMoveTo (starSpriteList [1].gameObject, 106f, 106f, time, iTween.EaseType.linear);
		SetMoveTo (starSpriteList [2].gameObject, -106f, -106f, time, iTween.EaseType.linear);
		SetMoveTo (starSpriteList [3].gameObject, 106f, -106f, time, iTween.EaseType.linear);
		
		
		for (int i = 0; i < starSpriteList.Count; i ++) {
			SetAlphaTween (starSpriteList [i], 1f, 0f, time);
		}
	}
}
