// Stand-in for Photon PUN (PhotonView, PhotonTargets, Photon.MonoBehaviour): RPCs run here, none reach others.
using System.Reflection;
using UnityEngine;

public enum PhotonTargets { All, Others }

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour { }
}

public class PhotonView : Photon.MonoBehaviour
{
	public bool isMine { get { return true; } }

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		// Others reaches no one here, where PUN sends it to the other players.
		if (target == PhotonTargets.Others) return;
		foreach (UnityEngine.MonoBehaviour mb in gameObject.GetComponentsInChildren<UnityEngine.MonoBehaviour>())
		{
			MethodInfo m = Player.Method(mb.GetType(), methodName, parameters.Length);
			if (mb.gameObject == gameObject && m != null && m.IsDefined(typeof(RPC), true)) Player.Send(mb, methodName, parameters);
		}
	}
}
