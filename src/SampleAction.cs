/*
 * Demo button handler: Start gets the SampleModel on the same object and subscribes to the button,
 * and each click increments the model's count and refreshes its label.
 */
using UnityEngine;
using NorveRio;

public class SampleAction : NHGameObject {

	private SampleModel sampleModel;

	public UIButton button;

	void Start() {

		this.sampleModel = this.GetComponent<SampleModel> ();

		this.button.onClickListener += (GameObject obj) => {
			this.ClickButton();
		};

	}

	void Update() {

	}

	void ClickButton() {
		Debug.Log (this.button.name + "Click!");
		this.sampleModel.AddClickCount();
		this.sampleModel.UpdateLabel ();
	}

}
