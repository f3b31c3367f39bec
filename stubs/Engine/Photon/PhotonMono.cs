// Stand-in for Photon PUN's update loop (PhotonMono): delivers queued answers on a later frame to the scripts' methods of that name.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class PhotonMono : UnityEngine.MonoBehaviour
{
	private static PhotonMono runner;
	private static int frame;
	private static readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();

	internal static void Later(Action answer)
	{
		if (runner == null)
		{
			GameObject go = new GameObject("PhotonMono");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<PhotonMono>();
		}
		pending.Add(new KeyValuePair<int, Action>(frame, answer));
	}

	internal static void Clear()
	{
		pending.Clear();
	}

	void Update()
	{
		while (pending.Count > 0 && pending[0].Key < frame)
		{
			Action answer = pending[0].Value;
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
