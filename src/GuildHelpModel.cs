using NorveRio;
using UnityEngine;

/// <summary>
/// Empty model for the guild help screen.
/// </summary>
public class GuildHelpModel : NHGameObject
{
	public GuildHelpModel ()
	{

	}

	// Use this for initialization
	void Start ()
	{

	}
}
