/*
 * Runs the sign-in flow from the Preloader scene against the local Parse store and Photon, with
 * the Facebook identity supplied through an environment variable. Preloaded loads the scene and
 * clicks START. StartGame waits until every sign-in flag, the settings and the prices are ready,
 * then clicks START GAME and returns the scene it loaded. The facts cover a first and a returning
 * sign-in with a sign-out between, no identity at all, the Parse handler's fallback and failure
 * popups, and email sign-up.
 */
using System;
using Parse;
using UnityEngine;
using Xunit;

// J1: sign-in from the Preloader scene, sign-out from the user details, and the sign-in's error paths.
public class SignInTests : GameTest
{
	static GameStarter Preloaded(string identity)
	{
		// A null identity removes the variable, which the no-identity fact uses to stop sign-in.
		Environment.SetEnvironmentVariable("FACEBOOK_IDENTITY", identity);
		// Empty scene builders let Tutorial and Home load without any content.
		EngineHost.RegisterScene("Tutorial", () => { });
		EngineHost.RegisterScene("Home", () => { });
		EngineHost.LoadScene("Preloader");
		EngineHost.Frame();
		Preloader.Starter.OnStartGameClicked();
		return Preloader.Starter;
	}

	/// <summary>
	/// The array is built fresh on each call, so it holds the flags as they are at that moment.
	/// </summary>
	static bool[] SignInFlags() => new[] { GlobalVaribles.isFacebookLoggedin, GlobalVaribles.isParseInfoRetrieved,
		GlobalVaribles.isFriendListRetrieved, GlobalVaribles.isGameServerInitialized, GlobalVaribles.isNotificationInitialized };

	// Clicks START, waits for START GAME, clicks it: the scene it loads.
	static string StartGame(string identity)
	{
		GameStarter starter = Preloaded(identity);
		Wait(() => starter.startBtnLabel.text == "START GAME");
		Assert.All(SignInFlags(), Assert.True);
		Assert.True(GlobalVaribles.isGameSettingDownloaded && GlobalVaribles.isGamePriceDownloaded);
		starter.OnStartGameClicked();
		EngineHost.Frame();
		return Application.loadedLevelName;
	}

	[Fact]
	public void SignInStartsSignOutEndsAndSignInAgainReusesTheRow()
	{
		// The identity's fields are the Facebook ID, user name and email that the row checks below
		// expect. A first sign-in creates one Player row with starting values and goes to
		// Tutorial.
		Assert.Equal("Tutorial", StartGame("1001;Alice;alice@example.com"));
		ParseObject row = Assert.Single(ParseStore.Rows("Player"));
		Assert.Equal("1001", row["FacebookID"]);
		Assert.Equal("Alice", row["Username"]);
		Assert.Equal(new[] { 0, 0, 0, 1, 1 }, new[] { Int(row, "Cash"), Int(row, "WeaponInUse"), Int(row, "CharacterInUse"), Int(row, "TowerLevel"), Int(row, "Difficulty") });
		Wait(() => PhotonNetwork.connected, 2f);
		Assert.Equal("1001", PhotonNetwork.playerName);

		ParseHandler.player["Cash"] = 50;
		ParseHandler.player["CharacterInUse"] = ParseHandler.player["WeaponInUse"] = 1;
		ParseHandler.player.SaveAsync();
		// The wait reads the stored row, not the cached player, so the save has reached the store
		// before sign-out.
		Wait(() => Int(Row("Player", "Email", "alice@example.com"), "Cash") == 50);
		UIUserDetails details = Filled(New<UIUserDetails>("UserDetails"));
		EngineHost.Frame();
		details.OnSignOutClicked();
		EngineHost.Frame();
		Assert.False(FB.IsLoggedIn);
		// Sign-out clears every sign-in flag and returns to the Preloader scene.
		Assert.DoesNotContain(true, SignInFlags());
		Assert.Equal("Preloader", Application.loadedLevelName);

		// The second sign-in with the same identity goes to Home instead of Tutorial.
		Assert.Equal("Home", StartGame("1001;Alice;alice@example.com"));
		// Cash 50 is still there, so the returning sign-in reused the existing row instead of
		// creating a new one.
		Assert.Equal(50, Int(Row("Player", "Email", "alice@example.com"), "Cash"));
	}

	[Fact]
	public void NoIdentityNoSignIn()
	{
		GameStarter starter = Preloaded(null);
		// Two seconds pass with no identity, and they must produce no sign-in, no START GAME label
		// and no Player row.
		EngineHost.Run(2f);
		Assert.False(FB.IsLoggedIn || GlobalVaribles.isFacebookLoggedin);
		Assert.NotEqual("START GAME", starter.startBtnLabel.text);
		Assert.Empty(ParseStore.Rows("Player"));
	}

	// A taken user name falls back to log-in. A failed log-in, an unknown email and missing
	// settings load nothing and say so.
	[Fact]
	public void TakenNameLogsInAndFailedRequestsShowAPopup()
	{
		new GameObject("UI Root (2D)");
		ParseHandler parse = New<ParseHandler>("Parse");
		// The same ID, email and name are used twice. The second pass finds the name taken and
		// logs in instead, so only one _User row exists.
		for (int i = 0; i < 2; i++) {
			// Both values are cleared before each pass so the wait below sees only this pass's
			// result.
			ParseHandler.player = null;
			ParseUser.CurrentUser = null;
			parse.CreateParseUser("1001", "alice@example.com", "Alice");
			Wait(() => ParseHandler.player != null);
			Assert.Equal("alice@example.com", ParseUser.CurrentUser.Email);
		}
		Assert.Single(ParseStore.Rows("_User"));

		ParseHandler.player = null;
		GlobalVaribles.isParseInfoRetrieved = false;
		parse.RetrievePlayerInfo("nobody@example.com");
		// An email with no account must not set the flag within a second, must leave the player
		// null and must show one failure popup.
		Assert.False(EngineHost.RunUntil(() => GlobalVaribles.isParseInfoRetrieved, 1f));
		Assert.Null(ParseHandler.player);
		Assert.Equal(new[] { "Failed to update data." }, Popups());

		parse.CreateParseUser("1002", "alice@example.com", "Alice"); // the email's account has another ID
		Wait(() => Popups().Count == 2);
		// Deleting the only Settings row makes GetSetting fail with the third popup.
		ParseStore.Rows("Settings")[0].DeleteAsync().Wait();
		GlobalVaribles.isGameSettingDownloaded = false; // an earlier test's query may end late
		ParseHandler.GetSetting();
		Wait(() => Popups().Count == 3);
		Assert.False(GlobalVaribles.isGameSettingDownloaded);
	}

	[Fact]
	public void EmailSignUpKeepsThePasswordOutOfThePlayerRow()
	{
		New<ParseHandler>("Parse").CreateNewUserViaEmail("bob@example.com", "secret", "Bob");
		Wait(() => ParseStore.Rows("Player").Count == 1 && ParseStore.Rows("_User").Count == 1);
		// No Player row may hold the given password, yet logging in with that password must still
		// work.
		Assert.Equal(0, ParseObject.GetQuery("Player").WhereEqualTo("Password", "secret").CountAsync().Result);
		Assert.Equal("bob@example.com", ParseUser.LogInAsync("bob@example.com", "secret").Result.Email);
	}
}
