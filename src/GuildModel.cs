using NorveRio;
using UnityEngine;

/// <summary>
/// Empty model for the guild screen.
/// </summary>
public class GuildModel : NHGameObject
{
	public GuildModel()
	{

	}

	// Use this for initialization
	void Start ()
	{
	}
}
