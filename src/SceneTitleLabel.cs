/*
 * On Awake, writes the loaded scene's name into the first child UILabel.
 */
using NorveRio;
using UnityEngine;

public class SceneTitleLabel : NHGameObject {
	
	private UILabel label;
	
	void Awake () {
		label = GetComponentInChildren<UILabel>();
		label.text = " Scene:"+Application.loadedLevelName;
	}
	
	void Update () {
	}
	
}
