// Stand-in for Photon PUN's update loop (PhotonMono): delivers queued answers on a later frame (or after a network delay) to the scripts' methods of that name.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class PhotonMono : UnityEngine.MonoBehaviour
{
	private static PhotonMono runner;
	private static int frame;
	private static readonly List<(int frame, float due, Action answer)> pending = new List<(int, float, Action)>();

	internal static void Later(Action answer, float seconds = 0f)
	{
		if (runner == null)
		{
			GameObject go = new GameObject("PhotonMono");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<PhotonMono>();
		}
		pending.Add((frame, Time.realtimeSinceStartup + seconds, answer));
	}

	internal static void Clear()
	{
		pending.Clear();
	}

	void Update()
	{
		while (pending.Count > 0 && pending[0].frame < frame && pending[0].due <= Time.realtimeSinceStartup)
		{
			Action answer = pending[0].answer;
			pending.RemoveAt(0);
			answer();
		}
		frame++;
	}

	internal static void Send(string message)
	{
		foreach (UnityEngine.Object o in FindObjectsOfType(typeof(UnityEngine.MonoBehaviour))) Player.Send((Component)o, message);
	}
}
