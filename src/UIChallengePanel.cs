/*
 * Shows a challenge dialog for a friend, either one the player is challenging or one who
 * challenged them, and loads that friend's Facebook profile picture. Display fills the matching
 * label and picture and stores the friend's ID, which Cancel and Busy later send through the
 * NotificationHandler found at start. Accept joins the room whose name is held in message.
 */
using UnityEngine;
using System.Collections;

public class UIChallengePanel : MonoBehaviour {
	public enum ChallengeType {
		ChallengeOther,
		ChallengedBy,
		ChallengBusy,
		Default
	}
	public UILabel whoToChallenge;
	public UITexture whoToChallengeImage;
	[HideInInspector] public string whoToChallengeFbID;
	public UILabel challengeByWho;
	public UITexture challengeByWhoImage;
	[HideInInspector] public string challengeByWhoFbID;
	[HideInInspector] public string message;
	
	NotificationHandler matchMaker;
	
	// Use this for initialization
	void Start () {
		matchMaker = GameObject.Find("NotificationHandler").GetComponent<NotificationHandler>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Only the first two types switch which group is visible; ChallengBusy reuses the
	/// challenge-other label and only shows its group, and Default changes nothing.
	/// </summary>
	public void Display(string name, string fid, ChallengeType type) {
		if (type == ChallengeType.ChallengeOther) {
			whoToChallenge.text = name;
			StartCoroutine(SetImage(fid, whoToChallengeImage));
			
			whoToChallenge.transform.parent.gameObject.SetActive(true);
			challengeByWho.transform.parent.gameObject.SetActive(false);
			whoToChallengeFbID = fid;
		}
		if (type == ChallengeType.ChallengedBy) {
			challengeByWho.text = name;
			StartCoroutine(SetImage(fid, challengeByWhoImage));
			
			whoToChallenge.transform.parent.gameObject.SetActive(false);
			challengeByWho.transform.parent.gameObject.SetActive(true);
			
			challengeByWhoFbID = fid;
		}
		if (type == ChallengeType.ChallengBusy) {
			whoToChallenge.text = name;
			whoToChallenge.transform.parent.gameObject.SetActive(true);
		}
	}
	
	public IEnumerator SetImage(string fbID, UITexture image) {
		Debug.Log("SetImage" +fbID);
        // The blank 128x128 texture is assigned to the widget first and filled in place once the
        // Graph API picture download completes.
        WWW imageRequest = new WWW("https://graph.facebook.com/"+fbID+"/picture?type=normal");
        Texture2D picture = new Texture2D(128, 128, TextureFormat.DXT1, false);
        yield return imageRequest;
        image.mainTexture = picture;
        imageRequest.LoadImageIntoTexture(picture);
    }
	
	public void Accept() {
		PhotonNetwork.LeaveRoom();
		// The current Photon room is left first, and the static room name and network mode are set
		// before the scene load so GameScene2 can read them on startup.
		string roomName = message;
		GlobalVaribles.isNetworkMode = true;
		NotificationHandler.g_RoomName = roomName;
		Application.LoadLevel("GameScene2");
	}
	
	public void Cancel() {
		matchMaker.SendMatchCancel(whoToChallengeFbID, NotificationHandler.g_RoomName);
		PhotonNetwork.LeaveRoom();
		Application.LoadLevel("MatchMaker");
		Destroy(gameObject);
	}
	
	public void Busy() {
		// The reply joins the room name and this player's username with an ampersand.
		matchMaker.SendMatchBusy(challengeByWhoFbID, message+"&"+ParseHandler.player["Username"].ToString());
		Destroy(gameObject);
	}
	
	public void Ok() {
		PhotonNetwork.LeaveRoom();
		Application.LoadLevel("MatchMaker");
		Destroy(gameObject);
	}
}
