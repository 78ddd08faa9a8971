using System;
using UnityEngine;


/// <summary>
/// Simple component to display the server time offset and allow to fetch the current server time.
/// </summary>
public class ServerTime : MonoBehaviour
{
    private void OnGUI()
    {
        GUILayout.BeginArea(new Rect(Screen.width / 2 - 100, 0, 200, 30));
        // Server time minus local Environment.TickCount, in milliseconds.
        GUILayout.Label(string.Format("Time Offset: {0}", PhotonNetwork.networkingPeer.ServerTimeInMilliSeconds - Environment.TickCount));
        if (GUILayout.Button("fetch"))
        {
            // Requests a fresh server timestamp; the label reflects it on later frames.
            PhotonNetwork.FetchServerTimestamp();
        }

        GUILayout.EndArea();
    }
}
