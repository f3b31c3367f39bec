/*
 * Stores a player's team as a byte in Photon custom properties under the key team, and reads it
 * back as a PunTeams.Team.
 */
using UnityEngine;


internal static class TeamExtensions
{
    public static PunTeams.Team GetTeam(this PhotonPlayer player)
    {
        object teamId;
        if (player.customProperties.TryGetValue("team", out teamId))
        {
            // The stored byte is cast straight to the enum; a player without a team key reads as
            // none.
            return (PunTeams.Team) (byte)teamId;
        }
        return PunTeams.Team.none;
    }

    public static void SetTeam(this PhotonPlayer player, PunTeams.Team team)
    {
        // Only logs a warning when not connected and ready; the property write below still runs.
        if (!PhotonNetwork.connectedAndReady)
        {
            Debug.LogWarning("JoinTeam was called in state: " + PhotonNetwork.connectionStateDetailed + ". Not connectedAndReady.");
        }

        // Reads and writes the local player (PhotonNetwork.player), and sends the property only
        // when the team actually changes.
        PunTeams.Team current = PhotonNetwork.player.GetTeam();
        if (current != team)
        {
            PhotonPlayer pp = PhotonNetwork.player;
            ExitGames.Client.Photon.Hashtable props = new ExitGames.Client.Photon.Hashtable() { { "team", (byte)team } };
            pp.SetCustomProperties(props);
        }
    }
}
