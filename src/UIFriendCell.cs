/*
 * A friend-list row that invites that friend to a networked match: it builds a room name, sends it
 * through the NotificationHandler and loads GameScene2 two seconds later. Start must run first,
 * because it looks up the handlers by object name.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class UIFriendCell : MonoBehaviour {
	
	NotificationHandler matchMaker;
	UIBattleField battleField;
	UIChallengePanel challengePanel;
	
	public UILabel nameLabel;
	public string friendId;
	
	
	// Use this for initialization
	void Start () {
		matchMaker = GameObject.Find("NotificationHandler").GetComponent<NotificationHandler>();
		MatchMakingHandler handler = GameObject.Find("MatchMaker").GetComponent<MatchMakingHandler>();
		battleField = handler.battleField;
		challengePanel = handler.challengePanel;
	}
	
	public void OnChooseBattleField() {
		OnMatchClicked();
	}
	
	public void OnMatchClicked() {
		if (nameLabel.text != string.Empty) {
			Debug.Log("Send Match to " + nameLabel.text);
		}
		// The name is the player's Facebook ID, the friend ID and a number from 0 to 99, then the
		// username and 50, joined by ampersands; IDs "12" and "34", a roll of 7 and user "u" give
		// "12347&u&50".
		string roomName = ParseHandler.player["FacebookID"].ToString()+friendId+UnityEngine.Random.Range(0, 100)+"&"+ParseHandler.player["Username"].ToString()+"&50";
		matchMaker.SendMatchInvitation(roomName, friendId);
		GlobalVaribles.isNetworkMode = true;
		NotificationHandler.g_RoomName = roomName;
		StartCoroutine(StartGame());
		// These globals are set before the two-second delayed load fires, so GameScene2 sees them.
		GlobalVaribles.whoToChallenge = nameLabel.text;
		GlobalVaribles.whoToChallengeFbID = friendId;
	}
	
	public IEnumerator StartGame() {
		yield return new WaitForSeconds(2.0f);
		Application.LoadLevel("GameScene2");
	}
}
