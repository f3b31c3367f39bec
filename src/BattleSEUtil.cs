/*
 * Registers sound-effect IDs with the sound manager and plays hit sounds by ID.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// BattleSEUtil.
/// SE関係を取りまとめるクラス
/// </summary>
public class BattleSEUtil
{
	public BattleSEUtil()
	{
	}

	public static void Init()
	{
		List<int> sounds = new List<int>();

		// A count of 3 registers IDs 1, 2 and 3.
		for(int i = 1; i <= DataManager.Instance.GetSEMDownloadContentsList().Count ; ++i)
		{
			sounds.Add(i);
		}

		SoundManager.Instance.InitSE(sounds);
	}
		
	public static void PlayHitSE(int sound_type)
	{
		// Zero or negative types play nothing.
		if(sound_type > 0)
		{
			SoundManager.Instance.PlayExSE(sound_type);
		}
	}

}
