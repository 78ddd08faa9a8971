/*
 * Drives the Photon helper components through the test engine host and checks their effect on
 * PhotonNetwork state. PhotonSetup is followed across sign-in, a dropped connection and
 * reconnection. CheckDC and ServerTime are checked against a live connection. Two SupportLogger
 * components are carried across a scene load, and the team extension methods are checked on the
 * local player's custom properties. Each fact builds its own objects, so the facts need no order
 * between them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// J16: the Photon helpers.
public class PhotonHelpersTests : GameTest
{
	[Fact]
	public void SetupConnectsOnceSignedInAndReconnectsAfterADrop()
	{
		// The Loading-tagged object exists before PhotonSetup starts, so the fact can later see it
		// removed once the game server is up.
		new GameObject("Loading").tag = "Loading";
		New<PhotonSetup>("Photon");
		// A full second with no signed-in player must still leave the client disconnected.
		EngineHost.Run(1f);
		Assert.False(PhotonNetwork.connected);

		SignedIn(facebookId: "1001");
		Wait(() => PhotonNetwork.connected && GlobalVaribles.isGameServerInitialized);
		// After sign-in the Photon player name is the Facebook ID passed to SignedIn.
		Assert.Equal("1001", PhotonNetwork.playerName);
		Assert.Null(GameObject.FindGameObjectWithTag("Loading"));

		PhotonHost.Drop();
		EngineHost.Frame();
		Assert.False(PhotonNetwork.connected);
		// The indicator is awaited before the reconnect, so it must appear while the client is
		// down; the frame after reconnecting must hide it again.
		Wait(() => EngineHost.ActivityIndicatorShown, 3f);
		Wait(() => PhotonNetwork.connected, 3f);
		EngineHost.Frame();
		Assert.False(EngineHost.ActivityIndicatorShown);
	}

	[Fact]
	public void CheckDCConnectsOnlyWhenDisconnected()
	{
		SignedIn(facebookId: "1001");
		New<CheckDC>("Check");
		Wait(() => PhotonNetwork.connected);
		Assert.Equal("1001", PhotonNetwork.playerName);

		// A marker name shows whether the second CheckDC reconnected, because a reconnect would
		// set the name back to the ID.
		PhotonNetwork.playerName = "kept";
		New<CheckDC>("Check2");
		EngineHost.Frame();
		Assert.Equal("kept", PhotonNetwork.playerName);
	}

	[Fact]
	public void ServerTimeShowsTheOffsetAndFetchRefreshesIt()
	{
		New<ServerTime>("Time");
		PhotonNetwork.ConnectUsingSettings("v0.1");
		Wait(() => PhotonNetwork.connected);
		int offset = PhotonNetwork.networkingPeer.offset;
		EngineHost.Frame();
		Assert.Contains("Time Offset: " + offset, EngineHost.GuiLabels);

		// Zeroing the offset lets the fetch button's effect show up as a label that is no longer
		// zero.
		PhotonNetwork.networkingPeer.offset = 0;
		EngineHost.Frame();
		Assert.Contains("Time Offset: 0", EngineHost.GuiLabels);
		EngineHost.ClickGuiButton("fetch");
		Wait(() => EngineHost.GuiLabels.Any(l => l.StartsWith("Time Offset: ") && l != "Time Offset: 0"), 1f);
		// A fresh fetch may differ slightly from the first offset, so any value within a thousand
		// either way is accepted.
		Assert.InRange(PhotonNetwork.networkingPeer.offset, offset - 1000, offset + 1000);
	}

	[Fact]
	public void TwoSupportLoggersMakeOneKeptLogger()
	{
		New<SupportLogger>("A").LogTrafficStats = false;
		New<SupportLogger>("B");
		EngineHost.Frame();
		EngineHost.LoadScene("Next");
		// After the frame and the scene load, exactly one SupportLogging remains. It is named
		// PunSupportLogger and keeps the false LogTrafficStats set on A.
		SupportLogging logging = Assert.IsType<SupportLogging>(Assert.Single(Object.FindObjectsOfType(typeof(SupportLogging))));
		Assert.Equal("PunSupportLogger", logging.name);
		Assert.False(logging.LogTrafficStats);
	}

	[Fact]
	public void TeamIsSetReadBackAndNotResentWhenUnchanged()
	{
		Assert.Equal(PunTeams.Team.none, PhotonNetwork.player.GetTeam());
		PhotonNetwork.player.SetTeam(PunTeams.Team.red);
		Assert.Equal(PunTeams.Team.red, PhotonNetwork.player.GetTeam());
		object stored = PhotonNetwork.player.customProperties["team"];
		PhotonNetwork.player.SetTeam(PunTeams.Team.red);
		// Assert.Same compares references, so setting an unchanged team must leave the stored
		// property object in place.
		Assert.Same(stored, PhotonNetwork.player.customProperties["team"]);
		PhotonNetwork.player.SetTeam(PunTeams.Team.blue);
		Assert.Equal(PunTeams.Team.blue, PhotonNetwork.player.GetTeam());
	}
}
