using UnityEngine;

/// <summary>
/// Testerクラス 
/// </summary>
public class AETester : MonoBehaviour
{
	public AfterEffectAnimation _anim = null;

	// Use this for initialization
	void Start ()
	{
		_anim.OnAnimationDataChange ("star");
		_anim.Play ();
        
		// The handlers are attached after Play, so events raised synchronously by Play are not
		// seen.
		_anim.OnEnterFrame += OnEnterFrame;
		_anim.OnAnimationComplete += OnAnimationComplete;
	}
    
	// Update is called once per frame
	void Update ()
	{
	}
	
	//アニメーション完了時
	void OnAnimationComplete ()
	{
		Debug.Log ("Animation Complete");
	}
    
	//`index`がフレーム番号
	void OnEnterFrame (int index)
	{
		Debug.Log ("Current Animation index: " + index);
	}
}
