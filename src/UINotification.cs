/*
 * Accepting a match invitation treats the stored message as the room name and loads GameScene2 in
 * network mode; cancelling just removes the notification.
 */
using UnityEngine;

public class UINotification : MonoBehaviour
{
	public UILabel textlabel;
	public string message;
	public void OnAccepted() {
		string roomName = message;
		GlobalVaribles.isNetworkMode = true;
		NotificationHandler.g_RoomName = roomName;
		Application.LoadLevel("GameScene2");
	}
	
	public void OnCancel() {
		Destroy(gameObject);
	}
}
