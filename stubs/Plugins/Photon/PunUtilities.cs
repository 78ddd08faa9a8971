// Stands in for Photon PUN's PunTeams (its Team enum) and SupportLogging.
using UnityEngine;

public class PunTeams
{
	public enum Team : byte { none, red, blue }
}

public class SupportLogging : MonoBehaviour
{
	public bool LogTrafficStats;

	public void Start()
	{
		Debug.Log("SupportLogging: " + PhotonNetwork.connectionStateDetailed + ", player " + PhotonNetwork.player
			+ ", room " + (PhotonNetwork.room == null ? "none" : PhotonNetwork.room.name)
			+ (LogTrafficStats ? ", RPCs sent " + PhotonHost.Sent.Count : ""));
	}
}
