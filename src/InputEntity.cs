/*
 * Shows the placeholder label only while the input is empty, checking once at Start and again on
 * every change event.
 */
using NorveRio;
using UnityEngine;

public class InputEntity : NHGameObject
{
	public UIInput input;

	public UILabel placeholder;

	private void Start()
	{
		this.OnChangeProc();
		EventDelegate.Add(this.input.onChange, new EventDelegate.Callback(this.OnChangeProc));
	}

	public void OnChangeProc()
	{
		this.placeholder.gameObject.SetActive(this.input.value.Length == 0);
	}
}
