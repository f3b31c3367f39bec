/*
 * Sets up debug treasure buttons. For each button, it loads the background "bg_<stage>_1" from the
 * stages table by button order and hides the image when no sprite loads. Each click stores the
 * button's list index as the debug treasure stage, plays the enter sound and opens the quest scene
 * with "treasure".
 */
using UnityEngine;
using System.Collections.Generic;
using NorveRio;
using System;


/// -----------------------------------------------------------------------------------
/// DebugTresureButton.cs
/// -----------------------------------------------------------------------------------
public class DebugTresureButton : NHGameObject
{
	//スプライトボタン類の配列
	public List<UIButton> tresureButtons = new List<UIButton> ();
	/// <summary>
	/// Indexed by button order, so the buttons list may hold at most four entries here.
	/// </summary>
	private int[] stages = new int[] {
		6, 8, 9, 7
	};
    
	#region Updateメソッド
	//初回起動時に呼ばれる
	void Start ()
	{
		int count = 0;
		foreach (UIButton button in tresureButtons) {
            
			UI2DSprite image = button.GetComponentInChildren<UI2DSprite> ();
			string name = "bg_" + stages [count] + "_1";
			Sprite sp = ResourcesLoader.Load2DSprite (name, "button", image.width, image.height);
			if (sp != null) {
				image.sprite2D = sp;
				image.MakePixelPerfect ();
				button.LockBackground2DSprite (sp);
			} else {
				Debug.Log ("曜日クエストアイコンなし");
				image.enabled = false;
			}
            
            
			button.onClickListener += delegate(GameObject obj) {
				OnClickTresureButton (obj);
			};

			count++;
		}
	}

	/// <summary>
	/// お宝ボタン押した時のイベント
	/// </summary>
	void OnClickTresureButton (GameObject obj)
	{
		// The stored id is the button's position (0 to 3), not the stages value. A button missing
		// from the list leaves the id unchanged, but the scene change still happens.
		switch (tresureButtons.IndexOf(obj.GetComponent<UIButton>())) {
		case 0:
			DataManager.Instance.debug_tresure_stage_id = 0;
			break;
        
		case 1:
			DataManager.Instance.debug_tresure_stage_id = 1;
			break;
        
		case 2:
			DataManager.Instance.debug_tresure_stage_id = 2;
			break;
        
		case 3:
			DataManager.Instance.debug_tresure_stage_id = 3;
			break;
		}
        
		SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);
		SceneManager.Instance.GoToScene (Define.SCENE_QUEST, "treasure",string.Empty, false);
	}

	#endregion
}
