/*
 * Refreshes the attached bpEntity display when Init is called.
 */
using UnityEngine;
using NorveRio;

public class OnlineEditModel : NHGameObject
{
	public BPEntity bpEntity;

	public OnlineEditModel()
	{
	}

	public void Init()
	{
		bpEntity.SetParam();
	}
}
