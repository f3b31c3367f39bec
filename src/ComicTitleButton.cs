/*
 * Holds a title entry's index and label. SetTitle stores the index, sets the text, and turns the
 * label red when the entry is flagged as new.
 */
using UnityEngine;
using NorveRio;

/// -----------------------------------------------------------------------------------
/// ComicTitleButton.cs
/// -----------------------------------------------------------------------------------
public class ComicTitleButton : NHGameObject
{
	public UIButton button;
	public UILabel titleLabel;
	public int index;

	public void SetTitle (int index, string title, bool is_new)
	{
		this.index = index;
		titleLabel.text = title;
        
		// A false flag leaves the color as it is, so a reused button that was marked red stays
		// red.
		if (is_new) {
			titleLabel.color = Color.red;
		} else {
		}
	}
}
