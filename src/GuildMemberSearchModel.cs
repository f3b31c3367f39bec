using NorveRio;
using UnityEngine;

/// <summary>
/// Empty model for the guild member search screen.
/// </summary>
public class GuildMemberSearchModel : NHGameObject
{
	public GuildMemberSearchModel ()
	{

	}

	// Use this for initialization
	void Start ()
	{

	}
}
