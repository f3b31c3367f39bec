/*
 * Wraps a yes/no pop-up: Show and Hide toggle popupPanel's active state, and SetLabel replaces the
 * message text; the buttons and their labels are only exposed as fields.
 */
using UnityEngine;

public class PopupEntity : NorveRio.NHGameObject {
	public GameObject popupPanel;
	public UIButton yesButton;
	public UIButton noButton;
	public UILabel yesLabel;
	public UILabel noLabel;

	public UILabel textLabel;
	
	////////////////////////////////////////

	// Use this for initialization
	private void Start () {

	}

	private void Update () {
	
	}

	public void Show() {
		popupPanel.SetActive(true);
	}

	public void Hide() {
		popupPanel.SetActive(false);
	}

	public void SetLabel(string text) {
		textLabel.text = text;
	}
}
