using UnityEngine;
using System.Collections;

// The 1v1 match over Photon: joins the room, sets the teams, trades the players' info and relays their moves.
// Lives on the object tagged "NetworkHandler" in GameScene2 (network mode), beside a PhotonView.
public class NetworkHandler : MonoBehaviour
{
	public PlayerBase player;
	public PlayerNetwork otherPlayer;
	public EnemySpawner spawner;
	public FindPlayerScreen findPlayerScreen;
	public ArmorNetwork otherArmor;
	public ScoreSystem scoreSystem;

	private PhotonView photonView;
	private bool isOtherPlayerShown;
	private bool isLoseCounted;

	void Start ()
	{
		photonView = gameObject.GetComponent<PhotonView>();
		StartCoroutine(JoinRoom());
	}

	IEnumerator JoinRoom ()
	{
		// A frame first, so every Start in the scene (EnemySpawner's sets team Wild) runs before the room is joined;
		// then wait for the lobby (a room left in the last scene may still be closing).
		do
		{
			yield return null;
		}
		while (PhotonNetwork.connectionStateDetailed != PeerState.JoinedLobby);

		if (string.IsNullOrEmpty(NotificationHandler.g_RoomName))
		{
			PhotonNetwork.JoinRandomRoom();
		}
		else
		{
			PhotonNetwork.JoinRoom(NotificationHandler.g_RoomName);
		}
	}

	void OnPhotonRandomJoinFailed ()
	{
		PhotonNetwork.CreateRoom(null, new RoomOptions() { maxPlayers = 2 });
	}

	// The inviter and the invitee both join by name; the first to come creates the room.
	void OnPhotonJoinRoomFailed ()
	{
		PhotonNetwork.CreateRoom(NotificationHandler.g_RoomName, new RoomOptions() { maxPlayers = 2, isVisible = false });
	}

	void OnPhotonCreateRoomFailed ()
	{
		PhotonNetwork.JoinRoom(NotificationHandler.g_RoomName);
	}

	void OnJoinedRoom ()
	{
		Team team = PhotonNetwork.isMasterClient ? Team.Player1 : Team.Player2;
		player.SetTeam(team);
		spawner.team = team;

		if (PhotonNetwork.room.playerCount > 1)
		{
			SendMyInfo();
		}
	}

	void OnPhotonPlayerConnected (PhotonPlayer other)
	{
		SendMyInfo();
	}

	void SendMyInfo ()
	{
		photonView.RPC("ReceivePlayerInfo", PhotonTargets.Others, ParseHandler.GetUserName(), ParseHandler.GetFacebookID(),
			ParseHandler.GetCharacterInUse(), ParseHandler.GetWeaponType(),
			ParseHandler.GetTowerLevel(), ParseHandler.GetArmorLevel(), ParseHandler.GetHelmetLevel());
	}

	[PunRPC]
	void ReceivePlayerInfo (string name, string fid, int character, int weapon, int tower, int armor, int helmet)
	{
		tower = Mathf.Clamp(tower, 1, 5);
		armor = Mathf.Clamp(armor, 0, 5);
		helmet = Mathf.Clamp(helmet, 0, 5);

		findPlayerScreen.ShowPlayerTwo(name, fid);
		otherArmor.SetCharacterAndWeapon(character, weapon);
		otherArmor.InitHeadPosition(helmet);
		otherArmor.InitBodyPosition(armor);
		otherArmor.InitTower(tower);
		GlobalVaribles.TowerHealth2 = GlobalVaribles.TowerHPs[tower - 1] + GlobalVaribles.ArmorHPs[armor] + GlobalVaribles.HelmetHPs[helmet];
		isOtherPlayerShown = true;
	}

	void Update ()
	{
		// FindPlayerScreen starts the match after its countdown: it counts as a loss until it is won.
		if (isOtherPlayerShown && GlobalVaribles.isNetworkGameStarted && !isLoseCounted)
		{
			isLoseCounted = true;
			ParseHandler.AddTotalLose();
		}
	}

	// To the opponent, once there is one.
	void Send (string method, params object[] args)
	{
		if (PhotonNetwork.room != null && PhotonNetwork.room.playerCount > 1)
		{
			photonView.RPC(method, PhotonTargets.Others, args);
		}
	}

	public void PushEnemySpawn (int type, Vector3 pos, string id, int count)
	{
		Send("ReceiveEnemySpawn", type, pos, id, count);
	}

	[PunRPC]
	void ReceiveEnemySpawn (int type, Vector3 pos, string id, int count)
	{
		spawner.SpawnViaNetwork(type, pos, id, count);
	}

	public void PushAttachLaunch (Vector2 force, int weapon)
	{
		Send("ReceiveAttachLaunch", force, weapon);
	}

	[PunRPC]
	void ReceiveAttachLaunch (Vector2 force, int weapon)
	{
		otherPlayer.AttackLaunch(force, weapon);
	}

	// The tap version: PlayerNetworkHit's AttackLaunch reads the vector as the end point.
	public void PushAttachLaunchHit (Vector2 endPoint, int weapon)
	{
		Send("ReceiveAttachLaunch", endPoint, weapon);
	}

	public void PushEnemyDie (string id)
	{
		Send("ReceiveEnemyDie", id);
	}

	[PunRPC]
	void ReceiveEnemyDie (string id)
	{
		spawner.EnemyDieViaNetwork(id);
	}

	public void PushPlayerScore (int score)
	{
		Send("ReceivePlayerScore", score);
	}

	[PunRPC]
	void ReceivePlayerScore (int score)
	{
		scoreSystem.OnUpdateOtherScore(score);
	}
}
