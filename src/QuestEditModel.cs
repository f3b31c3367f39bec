/*
 * Holds three entity references; Init calls SetParam on each, in the order BP, AP, then EXP, so
 * all three must be assigned first.
 */
using UnityEngine;
using NorveRio;
using NHWebAPIStandard;
/// <summary>
/// QuestEdit用ModelClass
/// </summary>
public class QuestEditModel : NHGameObject
{
		
	public BPEntity bpEntity;
	public APEntity apEntity;
	public EXPEntity expEntity;

	//Constractor
	public QuestEditModel ()
	{

	}

	public void Init ()
	{
		bpEntity.SetParam ();
		apEntity.SetParam ();
		expEntity.SetParam ();
	}
		
}
