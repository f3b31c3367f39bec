/*
 * Helper for a lane debug panel. It shows an object's name with underscores turned into line
 * breaks, along with its local x and y rounded to whole numbers. It greys the background when
 * inactive and maps a button's name to an arrow direction by substring.
 */
using UnityEngine;
using NorveRio;

/// -----------------------------------------------------------------------------------
/// LaneCheckButton.cs
/// -----------------------------------------------------------------------------------
public class LaneCheckButton : NHGameObject
{
	public enum ARROW_TYPE
	{
		NONE,
		UP,
		DOWN,
		LEFT,
		RIGHT,
	}
    
	public UIButton activeButton = null;
	public UIButton leftButton = null;
	public UIButton rightButton = null;
	public UIButton upButton = null;
	public UIButton downButton = null;
	
	public UISprite bgSprite = null;

	public UILabel activeLabel = null;
	public UILabel xLabel = null;
	public UILabel yLabel = null;
    
	#region Updateメソッド
	void Start ()
	{
	}

	void Update ()
	{
	}
	#endregion

	public void SetParam (GameObject obj)
	{
		string name = obj.name.Replace ("_", "\n");
		activeLabel.text = name;
		// F0 rounds to whole numbers; an x of 123.6 shows as "X:124".
		xLabel.text = "X:" + obj.transform.localPosition.x.ToString ("F0");
		yLabel.text = "Y:" + obj.transform.localPosition.y.ToString ("F0");
	}
    
	//アクティブボタン、灰色に変化するように
	public void ChangeActive (bool isActive)
	{
		if (isActive) {
			bgSprite.color = Color.white;
		} else {
			bgSprite.color = Color.grey;
		}
	}

	//矢印を返却する
	public ARROW_TYPE CheckArrowType (GameObject obj)
	{
		// Checks run in order, so a name containing both "Left" and "Up" returns LEFT. Matching is
		// case-sensitive, and a name with none of the four words gives NONE.
		if (obj.name.Contains ("Left")) {
			return ARROW_TYPE.LEFT;
		} else if (obj.name.Contains ("Right")) {
			return ARROW_TYPE.RIGHT;
		} else if (obj.name.Contains ("Up")) {
			return ARROW_TYPE.UP;
		} else if (obj.name.Contains ("Down")) {
			return ARROW_TYPE.DOWN;
		}
		return ARROW_TYPE.NONE;
	}
}
