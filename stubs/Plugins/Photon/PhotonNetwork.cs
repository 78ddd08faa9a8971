// Stands in for Photon PUN's PhotonNetwork, its players and rooms, and the Photon cloud it talks to (in process).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object> { }
}

public enum PeerState { Disconnected, Connecting, JoinedLobby, Joining, Joined, Leaving, Disconnecting }

public class RoomOptions
{
	public int maxPlayers;          // 0: no limit
	public bool isVisible = true;   // false: joined by name only, never at random
}

public class Room
{
	public string name;
	public int maxPlayers;
	internal bool visible = true;
	internal PhotonPlayer master;
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	public int playerCount { get { return players.Count; } }
	/// <summary>
	/// A room counts as open here whenever it has a free place, unlike PUN, whose Room also has an
	/// open flag the master client can clear to stop joins.
	/// </summary>
	internal bool IsOpen { get { return maxPlayers == 0 || players.Count < maxPlayers; } }
}

public class PhotonPlayer
{
	public string name;
	public Hashtable customProperties = new Hashtable();
	public PhotonPlayer(string name) { this.name = name; }
	public bool isMasterClient { get { return PhotonNetwork.room != null && PhotonNetwork.room.master == this; } }

	// Merges: a null value removes the key.
	public void SetCustomProperties(Hashtable props)
	{
		foreach (KeyValuePair<object, object> kv in props)
			if (kv.Value == null) customProperties.Remove(kv.Key); else customProperties[kv.Key] = kv.Value;
	}
	public override string ToString() { return "'" + name + "'"; }
}

public class NetworkingPeer
{
	internal int offset;  // server clock minus Environment.TickCount, as last fetched
	public int ServerTimeInMilliSeconds { get { return unchecked(Environment.TickCount + offset); } }
}

public static class PhotonNetwork
{
	public static readonly NetworkingPeer networkingPeer = new NetworkingPeer();
	public static PhotonPlayer player { get; private set; } = new PhotonPlayer("");
	public static Room room { get; internal set; }
	public static ConnectionState connectionState { get; private set; }
	public static PeerState connectionStateDetailed { get; private set; }
	public static bool connected { get { return connectionState == ConnectionState.Connected; } }
	public static bool connectedAndReady { get { return connected && (connectionStateDetailed == PeerState.JoinedLobby || connectionStateDetailed == PeerState.Joined); } }
	public static bool isMasterClient { get { return player.isMasterClient; } }
	public static string playerName { get { return player.name; } set { player.name = value; } }

	// The cloud: its rooms by name and its clock.
	internal static readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();
	static readonly Stopwatch cloudClock = Stopwatch.StartNew();
	static int cloudClockBase = new System.Random().Next();
	internal static int session;  // a drop or disconnect loses the answers still on their way

	internal static void Reset()
	{
		session++;
		rooms.Clear();
		room = null;
		player = new PhotonPlayer("");
		Set(ConnectionState.Disconnected, PeerState.Disconnected);
		networkingPeer.offset = 0;
		cloudClockBase = new System.Random().Next();
	}

	static void Set(ConnectionState s, PeerState d) { connectionState = s; connectionStateDetailed = d; }

	// The cloud's answer, handled on the main thread in a later frame.
	internal static void Later(Action answer)
	{
		int s = session;
		PhotonHandler.Enqueue(() => { if (s == session) answer(); });
	}

	static bool InLobby(string op)
	{
		if (connectionStateDetailed == PeerState.JoinedLobby) return true;
		Debug.LogError(op + " failed: client is " + connectionStateDetailed + ", not in the lobby.");
		return false;
	}

	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (connectionState != ConnectionState.Disconnected)
		{
			Debug.LogWarning("ConnectUsingSettings() failed: state is " + connectionStateDetailed + ", not Disconnected.");
			return false;
		}
		Set(ConnectionState.Connecting, PeerState.Connecting);
		Later(() =>
		{
			Set(ConnectionState.Connected, PeerState.JoinedLobby);
			networkingPeer.offset = unchecked(CloudTime - Environment.TickCount);
			PhotonHandler.SendMonoMessage("OnConnectedToPhoton");
			PhotonHandler.SendMonoMessage("OnJoinedLobby");
		});
		return true;
	}

	public static void Disconnect()
	{
		if (connectionState == ConnectionState.Disconnected) return;
		session++;
		Set(ConnectionState.Disconnecting, PeerState.Disconnecting);
		Later(() => { Dropped(); PhotonHandler.SendMonoMessage("OnDisconnectedFromPhoton"); });
	}

	internal static void Dropped()
	{
		CloseRoom();
		Set(ConnectionState.Disconnected, PeerState.Disconnected);
	}

	public static bool JoinRandomRoom()
	{
		if (!InLobby("JoinRandomRoom")) return false;
		connectionStateDetailed = PeerState.Joining;
		Later(() =>
		{
			Room r = rooms.Values.FirstOrDefault(x => x.visible && x.IsOpen);
			if (r != null) Enter(r, false);
			else Failed("OnPhotonRandomJoinFailed");
		});
		return true;
	}

	public static bool JoinRoom(string roomName)
	{
		if (!InLobby("JoinRoom")) return false;
		connectionStateDetailed = PeerState.Joining;
		Later(() =>
		{
			Room r;
			if (roomName != null && rooms.TryGetValue(roomName, out r) && r.IsOpen) Enter(r, false);
			else Failed("OnPhotonJoinRoomFailed");
		});
		return true;
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions = null)
	{
		if (!InLobby("CreateRoom")) return false;
		string n = string.IsNullOrEmpty(roomName) ? Guid.NewGuid().ToString() : roomName;
		RoomOptions o = roomOptions ?? new RoomOptions();
		connectionStateDetailed = PeerState.Joining;
		Later(() =>
		{
			if (rooms.ContainsKey(n)) { Failed("OnPhotonCreateRoomFailed"); return; }
			Room r = new Room { name = n, maxPlayers = o.maxPlayers, visible = o.isVisible, master = player };
			rooms[n] = r;
			Enter(r, true);
		});
		return true;
	}

	static void Failed(string callback)
	{
		connectionStateDetailed = PeerState.JoinedLobby;
		// The failure callbacks come with no argument in this stub, unlike PUN, which passes the
		// error code and message along with them.
		PhotonHandler.SendMonoMessage(callback);
	}

	static void Enter(Room r, bool created)
	{
		r.players.Add(player);
		room = r;
		connectionStateDetailed = PeerState.Joined;
		if (created) PhotonHandler.SendMonoMessage("OnCreatedRoom");
		PhotonHandler.SendMonoMessage("OnJoinedRoom");
	}

	// A match room ends when the local player leaves it (the host's opponents leave with it).
	static void CloseRoom()
	{
		// The room is removed from the cloud as soon as the local player leaves, even with others
		// still in it, unlike Photon, where a room lives on while any player remains.
		if (room != null) rooms.Remove(room.name);
		room = null;
	}

	public static bool LeaveRoom()
	{
		if (room == null || connectionStateDetailed != PeerState.Joined)
		{
			Debug.LogWarning("LeaveRoom() failed: not in a room (" + connectionStateDetailed + ").");
			return false;
		}
		connectionStateDetailed = PeerState.Leaving;
		Later(() =>
		{
			CloseRoom();
			connectionStateDetailed = PeerState.JoinedLobby;
			PhotonHandler.SendMonoMessage("OnLeftRoom");
			PhotonHandler.SendMonoMessage("OnJoinedLobby");
		});
		return true;
	}

	internal static int CloudTime { get { return unchecked(cloudClockBase + (int)cloudClock.ElapsedMilliseconds); } }

	public static void FetchServerTimestamp()
	{
		if (connected) Later(() => networkingPeer.offset = unchecked(CloudTime - Environment.TickCount));
	}
}

// PUN's hidden handler object: delivers the cloud's answers and callbacks from its Update, on the main thread.
internal class PhotonHandler : MonoBehaviour
{
	static PhotonHandler instance;
	internal static readonly Queue<Action> queue = new Queue<Action>();

	internal static void Enqueue(Action a)
	{
		if (instance == null)
		{
			GameObject go = new GameObject("PhotonMono");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<PhotonHandler>();
		}
		queue.Enqueue(a);
	}

	void Update()
	{
		// What is queued now; what the callbacks cause comes in a later frame.
		for (int n = queue.Count; n > 0 && queue.Count > 0; n--) queue.Dequeue()();
	}

	// A callback by name to every object with a behaviour in the scene, as PUN sends them.
	internal static void SendMonoMessage(string method, object arg = null)
	{
		HashSet<GameObject> targets = new HashSet<GameObject>();
		foreach (UnityEngine.Object o in FindObjectsOfType(typeof(MonoBehaviour))) targets.Add(((MonoBehaviour)o).gameObject);
		foreach (GameObject go in targets)
			if (go != null) go.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
	}
}
