/*
 * Connects to Photon once the Parse player has loaded, and reconnects while the connection stays
 * dropped. Start keeps the object across scene loads and runs two coroutines. One waits for
 * ParseHandler.player, names the Photon player after its FacebookID, connects and sets
 * GlobalVaribles.isGameServerInitialized. The other waits for that flag and then checks the
 * connection every second.
 */
using UnityEngine;
using System.Collections;

public class PhotonSetup : MonoBehaviour
{
	
	void Start ()
	{
		DontDestroyOnLoad (this.gameObject);
		StartCoroutine (TryGetPlayerInfo ());
		StartCoroutine (CheckNetworkStatus());
	}
	
	/// <summary>
	/// Stops the activity indicator that CheckNetworkStatus starts on disconnect.
	/// </summary>
	private void OnJoinedLobby ()
	{
		Debug.Log ("OnJoinedLobby");
		Handheld.StopActivityIndicator();
	}
	
	private IEnumerator TryGetPlayerInfo ()
	{
		while (ParseHandler.player == null) {
			yield return new WaitForSeconds(0.5f);
		}
		PhotonNetwork.playerName = ParseHandler.player ["FacebookID"].ToString ();
		PhotonNetwork.ConnectUsingSettings ("v0.1");
		GlobalVaribles.isGameServerInitialized = true;
		Debug.Log ("CheckNetworkStatus - Reconnect");
		StopLoading ();
	}

	private IEnumerator CheckNetworkStatus ()
	{

		while (!GlobalVaribles.isGameServerInitialized) {
			yield return new WaitForSeconds(0.5f);
		}
		while (true) {
			yield return new WaitForSeconds (1.0f);
			if (PhotonNetwork.connectionState == ConnectionState.Disconnected) {
				Handheld.StartActivityIndicator();
				Debug.Log ("CheckNetworkStatus - Disconnected");
				// Reconnects by running the sign-in coroutine again, which skips its wait because
				// player is already set.
				StartCoroutine (TryGetPlayerInfo ());
			}
		}
	}

	public void StopLoading(){
		GameObject[] loadings = GameObject.FindGameObjectsWithTag ("Loading");
		
		foreach (GameObject loading in loadings) {
			GameObject.Destroy (loading);
		}
	}

}
