/*
 * Exercises UIActions: each menu handler called by name, the character-then-weapon check before
 * returning Home, logout, and the two reset buttons acting on the stored player row.
 */
using System;
using Parse;
using UnityEngine;
using Xunit;

// J3: the Home menu's buttons.
public class HomeMenuTests : GameTest
{
	[Theory]
	[InlineData("OnSingleClicked", "WorldMap", false)]
	[InlineData("OnMultipleClicked", "MutiPlay", true)]
	[InlineData("On1v1Clicked", "GameScene2", true)]
	[InlineData("OnTutorialClicked", "Tutorial", false)]
	[InlineData("OnStoreClicked", "Store", false)]
	[InlineData("OnProfileClicked", "Profile", false)]
	[InlineData("OnPlayFriendClicked", "MatchMaker", false)]
	[InlineData("BackHome", "Home", false)]
	[InlineData("Back2Players", "MutiPlay", false)]
	public void EachButtonLoadsItsScene(string button, string scene, bool network)
	{
		// The stale room name lets the 1v1 case show that On1v1Clicked clears it.
		NotificationHandler.g_RoomName = "old room";
		UIActions actions = New<UIActions>("Actions");
		// Each InlineData name must match a public, parameterless UIActions method, so no
		// arguments are passed.
		typeof(UIActions).GetMethod(button).Invoke(actions, null);
		Wait(() => Application.loadedLevelName == scene, 2f);
		Assert.Equal(network, GlobalVaribles.isNetworkMode);
		if (button == "On1v1Clicked") {
			Assert.Equal(string.Empty, NotificationHandler.g_RoomName);
		}
	}

	[Fact]
	public void CheckAndBackHomeAsksForCharacterThenWeapon()
	{
		SignedIn();
		new GameObject("UI Root (2D)");
		UIActions actions = New<UIActions>("Actions");

		actions.CheckAndBackHome();
		// With no character chosen, only the character popup appears.
		Assert.Equal(new[] { ErrorMSG.PLEASE_SELECT_CHAR }, Popups());
		ParseHandler.player["CharacterInUse"] = 2;
		actions.CheckAndBackHome();
		// Contains is used here because the earlier popup can still be present.
		Assert.Contains(ErrorMSG.PLEASE_SELECT_WEAPON, Popups());
		ParseHandler.player["WeaponInUse"] = 1;
		actions.CheckAndBackHome();
		EngineHost.Frame();
		Assert.Equal("Home", Application.loadedLevelName);
	}

	[Fact]
	public void LogoutSignsOutEverywhere()
	{
		// The environment variable gives FB.Login an identity to sign in with. GameTest's
		// constructor clears it again before the next test.
		Environment.SetEnvironmentVariable("FACEBOOK_IDENTITY", "1001;Alice;alice@example.com");
		FB.Init(() => { });
		FB.Login("email", r => { });
		SignedIn();
		PhotonNetwork.ConnectUsingSettings("v0.1");
		GlobalVaribles.isFacebookLoggedin = GlobalVaribles.isFriendListRetrieved = GlobalVaribles.isGameServerInitialized = true;
		GlobalVaribles.isNotificationInitialized = GlobalVaribles.isParseInfoRetrieved = true;

		New<UIActions>("Actions").OnLogoutClicked();
		EngineHost.Frame();

		Assert.False(FB.IsLoggedIn);
		Assert.False(PhotonNetwork.connected);
		Assert.Null(ParseHandler.player);
		Assert.False(GlobalVaribles.isFacebookLoggedin || GlobalVaribles.isFriendListRetrieved || GlobalVaribles.isGameServerInitialized
			|| GlobalVaribles.isNotificationInitialized || GlobalVaribles.isParseInfoRetrieved);
		Assert.Equal("Preloader", Application.loadedLevelName);
	}

	[Fact]
	public void ResetButtonsChangeThePlayerRow()
	{
		ParseObject player = SignedIn(values: new (string, object)[] { ("Cash", 50), ("Gold", 7), ("WeaponInUse", 2), ("TowerLevel", 3) });
		UIActions actions = New<UIActions>("Actions");

		actions.Reset2Max();
		// Saved waits until the stored Cash matches. Gold is then read from the in-memory player
		// row.
		Saved("Cash", 999999);
		Assert.Equal(999999, Int(player, "Gold"));

		actions.Reset2Zero();
		Saved("Cash", 0);
		Assert.Equal(0, Int(player, "Gold"));
		Assert.Equal(0, Int(player, "WeaponInUse"));
		// Reset2Zero sets TowerLevel to 1, not 0.
		Assert.Equal(1, Int(player, "TowerLevel"));
	}
}
