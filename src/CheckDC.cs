using UnityEngine;

public class CheckDC : MonoBehaviour {

	
	// Use this for initialization
	void Start () 
	{
		AutoConnectIfDC ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	void AutoConnectIfDC()
	{
		if (!PhotonNetwork.connected) 
		{
			Debug.Log("Reconnecting");
			PhotonNetwork.playerName = ParseHandler.player["FacebookID"].ToString();
			PhotonNetwork.ConnectUsingSettings("v0.1");
			GlobalVaribles.isGameServerInitialized = true;
		}
	}

	void OnJoinedLobby()
	{
		Debug.Log ("OnJoinedLobby");
	}



}
