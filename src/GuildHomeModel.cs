using NorveRio;
using UnityEngine;

/// <summary>
/// Empty model for the guild home screen.
/// </summary>
public class GuildHomeModel : NHGameObject
{
	public GuildHomeModel ()
	{

	}

	// Use this for initialization
	void Start ()
	{

	}
}
