// Stands in for the other player's side of the Photon cloud: the host (a test, the start example) drives it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonHost
{
	// The RPCs the local side sent to the others: (method, arguments).
	public static readonly List<(string Method, object[] Args)> Sent = new List<(string, object[])>();

	public static void Reset()
	{
		PhotonNetwork.Reset();
		PhotonHandler.queue.Clear();
		Sent.Clear();
	}

	// An opponent joins the local player's room (at once); OnPhotonPlayerConnected comes in a later frame.
	public static PhotonPlayer OpponentJoins(string name, Hashtable props = null)
	{
		Room r = PhotonNetwork.room;
		if (r == null || !r.IsOpen) throw new InvalidOperationException("The local player is in no room with a free place.");
		PhotonPlayer p = new PhotonPlayer(name);
		if (props != null) p.SetCustomProperties(props);
		r.players.Add(p);
		PhotonNetwork.Later(() => PhotonHandler.SendMonoMessage("OnPhotonPlayerConnected", p));
		return p;
	}

	// An opponent's room of two, open to a join by name or at random; its owner is the master client.
	public static void OpenRoom(string roomName, string ownerName)
	{
		PhotonPlayer owner = new PhotonPlayer(ownerName);
		Room r = new Room { name = roomName, maxPlayers = 2, master = owner };
		r.players.Add(owner);
		PhotonNetwork.rooms.Add(roomName, r);
	}

	// An RPC from the opponent: in a later frame, invoked on the PhotonViews' behaviours that have it.
	public static void Receive(string method, params object[] args)
	{
		PhotonNetwork.Later(() =>
		{
			if (PhotonNetwork.room == null) { Debug.LogWarning("RPC " + method + " lost: not in a room."); return; }
			bool found = false;
			foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(PhotonView)))
				found |= ((PhotonView)o).Execute(method, args);
			if (!found) Debug.LogError("RPC " + method + ": no PhotonView has a [PunRPC] method of that name.");
		});
	}

	// The connection drops: Disconnected at once, OnDisconnectedFromPhoton in a later frame.
	public static void Drop()
	{
		PhotonNetwork.session++;
		PhotonNetwork.Dropped();
		PhotonNetwork.Later(() => PhotonHandler.SendMonoMessage("OnDisconnectedFromPhoton"));
	}
}
