// Stand-in for Photon PUN (PhotonNetwork): in-process and solo; operations answer through PUN's messages on later frames.
using System;

public enum PeerState { PeerCreated, ConnectingToMasterserver, JoinedLobby, Joining, Joined, Leaving, Disconnected }

public class NetworkingPeer : ExitGames.Client.Photon.PhotonPeer { }

public static class PhotonNetwork
{
	public static NetworkingPeer networkingPeer = new NetworkingPeer();
	private static PeerState state = PeerState.PeerCreated;
	private static Room joined;
	private static readonly PhotonPlayer self = new PhotonPlayer();

	public static PeerState connectionStateDetailed { get { return state; } }
	public static bool connected { get { return state != PeerState.PeerCreated && state != PeerState.ConnectingToMasterserver && state != PeerState.Disconnected; } }
	public static bool connectedAndReady { get { return state == PeerState.JoinedLobby || state == PeerState.Joined; } }
	/// <summary>
	/// Counts only the room this client is in, whereas PUN counts the rooms the master server
	/// lists.
	/// </summary>
	public static int countOfRooms { get { return joined == null ? 0 : 1; } }
	public static PhotonPlayer[] otherPlayers { get { return new PhotonPlayer[0]; } }
	public static PhotonPlayer[] playerList { get { return new PhotonPlayer[] { self }; } }
	public static PhotonPlayer player { get { return self; } }
	public static Room room { get { return joined; } }

	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (state != PeerState.PeerCreated && state != PeerState.Disconnected) return false;
		state = PeerState.ConnectingToMasterserver;
		// Reaching the master server and its lobby takes a network round or two.
		PhotonMono.Later(() => { state = PeerState.JoinedLobby; PhotonMono.Send("OnJoinedLobby"); }, 2f);
		return true;
	}

	public static bool CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers)
	{
		if (state != PeerState.JoinedLobby) return false;
		state = PeerState.Joining;
		PhotonMono.Later(() => {
			// The room keeps only whether it is open; the name, visibility and maxPlayers given
			// are dropped, where PUN's Room keeps them.
			joined = new Room { open = isOpen };
			state = PeerState.Joined;
			PhotonMono.Send("OnCreatedRoom");
			PhotonMono.Send("OnJoinedRoom");
		});
		return true;
	}

	// Solo: no one else makes rooms, so a named room is never there to join.
	public static bool JoinRoom(string roomName)
	{
		if (state != PeerState.JoinedLobby) return false;
		state = PeerState.Joining;
		PhotonMono.Later(() => { state = PeerState.JoinedLobby; PhotonMono.Send("OnPhotonJoinRoomFailed"); });
		return true;
	}

	public static bool LeaveRoom()
	{
		if (joined == null || state != PeerState.Joined) return false;
		state = PeerState.Leaving;
		PhotonMono.Later(() => { joined = null; state = PeerState.JoinedLobby; PhotonMono.Send("OnLeftRoom"); });
		return true;
	}

	public static void Disconnect()
	{
		if (state == PeerState.PeerCreated || state == PeerState.Disconnected) return;
		PhotonMono.Clear();
		if (joined != null) PhotonMono.Later(() => PhotonMono.Send("OnLeftRoom"));
		joined = null;
		state = PeerState.Disconnected;
		PhotonMono.Later(() => PhotonMono.Send("OnDisconnectedFromPhoton"));
	}

	/// <summary>
	/// Asks nothing here, unlike PUN, which asks the server for its time.
	/// </summary>
	public static void FetchServerTimestamp() { }
}
