using NorveRio;
using UnityEngine;

/// <summary>
/// Empty model for the guild settings screen.
/// </summary>
public class GuildSettingModel : NHGameObject
{
	public GuildSettingModel ()
	{
	}

	// Use this for initialization
	void Start ()
	{
	}
}
