/*
 * Draws a small strip centered at the top of the screen showing Photon's server time minus the
 * local tick count, with a button that requests a new server timestamp.
 */
using UnityEngine;
using System;

public class ServerTime : MonoBehaviour
{
    void OnGUI()
    {
        GUILayout.BeginArea(new Rect(Screen.width/2 - 100, 0, 200, 30));
        GUILayout.Label(String.Format("Time Offset: {0}", PhotonNetwork.networkingPeer.ServerTimeInMilliSeconds - Environment.TickCount));
        if (GUILayout.Button("fetch"))
        {
            PhotonNetwork.FetchServerTimestamp();
        }
        GUILayout.EndArea();
    }
}
