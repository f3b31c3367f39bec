using NorveRio;
using UnityEngine;

/// <summary>
/// Empty model for the guild member screen.
/// </summary>
public class GuildMemberModel : NHGameObject
{
	public GuildMemberModel ()
	{

	}

	// Use this for initialization
	void Start ()
	{

	}
}
