/*
 * Times code sections with one shared stopwatch and logs only while isDebug is on. Start resets
 * and restarts it, and ShowTimerLog prints the seconds elapsed since the last Start.
 */
using UnityEngine;
using System.Diagnostics;

public class StopWatch{
	private static bool isDebug = true;
	
	private static System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();

	public static void Start()
	{
		if(isDebug)
		{
			sw.Reset();
			sw.Start();		
			UnityEngine.Debug.Log("timer start");
		}
	}

	public static void ShowTimerLog(string tag)
	{
		if(isDebug)
		{
			if(sw.IsRunning)
			{
				UnityEngine.Debug.Log(tag + " timer " + sw.Elapsed.TotalSeconds);
			}
		}
	}
}
