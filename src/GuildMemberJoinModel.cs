using NorveRio;
using UnityEngine;

/// <summary>
/// Empty model for the guild join screen.
/// </summary>
public class GuildMemberJoinModel : NHGameObject
{
	public GuildMemberJoinModel ()
	{

	}

	// Use this for initialization
	void Start ()
	{

	}
}
