using NorveRio;
using UnityEngine;

/// <summary>
/// Empty model for the gacha top screen.
/// </summary>
public class GachaTopModel : NHGameObject
{
	public GachaTopModel ()
	{
	}

	// Use this for initialization
	private void Start ()
	{
	}
}
