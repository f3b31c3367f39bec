// Stand-in for Photon PUN (PhotonPlayer, Room, RoomInfo, PunTeams, SupportLogging, GameObjectExtensions).
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class PhotonPlayer
{
	public Hashtable customProperties { get; set; } = new Hashtable();

	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		// Null values are stored here; PUN removes those keys instead.
		foreach (var kv in propertiesToSet) customProperties[kv.Key] = kv.Value;
	}
}

public class RoomInfo { }

public class Room : RoomInfo
{
	public bool open { get; set; }
}

public class PunTeams : Photon.MonoBehaviour
{
	public enum Team : byte { none }
}

public class SupportLogging : UnityEngine.MonoBehaviour
{
	public bool LogTrafficStats;
}

public static class GameObjectExtensions
{
	public static bool GetActive(this GameObject target)
	{
		return target.activeInHierarchy;
	}
}
