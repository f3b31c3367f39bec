using NorveRio;
using UnityEngine;

/// <summary>
/// Empty model for the footer.
/// </summary>
public class FooterModel : MonoBehaviour
{
	public FooterModel ()
	{
	}

	// Use this for initialization
	private void Start ()
	{
	}
	
	// Update is called once per frame
	private void Update ()
	{
	}
}
