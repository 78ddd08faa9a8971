/*
 * Drives the challenge notifications between the signed-in player 1001 and the friend 2002. Tests
 * save Notification rows straight into the store, wait for the handler to consume them, then check
 * the challenge panel, the loaded scene and the rows the game sends back. InMatchMaker's scene
 * builder reassigns mm and panel on every MatchMaker load, so after a load they refer to that
 * scene's objects. Its listening flag sets GlobalVaribles.isParseInfoRetrieved, which gates
 * handling: false lets a test show that a row is held until sign-in finishes.
 */
using Parse;
using UnityEngine;
using Xunit;

// J8: challenging a friend through invitation, busy and cancel notifications.
public class FriendChallengeTests : GameTest
{
	MatchMakingHandler mm;
	UIChallengePanel panel;

	// Signed in as 1001 with the kept NotificationHandler; the MatchMaker scene loaded.
	void InMatchMaker(bool listening = true)
	{
		SignedIn(facebookId: "1001");
		GlobalVaribles.isParseInfoRetrieved = listening;
		New<NotificationHandler>("NotificationHandler");
		// The builder runs on each load of MatchMaker, not now, so mm and panel stay null until
		// LoadScene below runs it.
		EngineHost.RegisterScene("MatchMaker", () => {
			mm = New<MatchMakingHandler>("MatchMaker");
			mm.battleField = New<UIBattleField>("BattleField");
			mm.battleField.nameLabel = New<UILabel>("Name");
			panel = mm.challengePanel = Panel();
		});
		EngineHost.LoadScene("MatchMaker");
	}

	/// <summary>
	/// Two sub-objects, "Other" for the challenged side and "By" for the challenger side, each hold
	/// a name label and a picture, so tests can tell which side the game shows. The panel starts
	/// hidden, so only the game can open it.
	/// </summary>
	static UIChallengePanel Panel()
	{
		UIChallengePanel p = New<UIChallengePanel>("ChallengePanel");
		GameObject other = new GameObject("Other"), by = new GameObject("By");
		other.transform.parent = by.transform.parent = p.transform;
		p.whoToChallenge = Child<UILabel>(other, "Name");
		p.whoToChallengeImage = Child<UITexture>(other, "Image");
		p.challengeByWho = Child<UILabel>(by, "Name");
		p.challengeByWhoImage = Child<UITexture>(by, "Image");
		p.gameObject.SetActive(false);
		return p;
	}

	static FindPlayerScreen FindPlayer(UIChallengePanel panel)
	{
		// Filled gives every unset widget field its own child, so the screen meets no empty
		// reference.
		FindPlayerScreen s = Filled(New<FindPlayerScreen>("FindPlayerScreen"));
		s.challengePanel = panel;
		return s;
	}

	// A notification row for me (1001), as the friend 2002 "Bob" saves it.
	static void Arrives(string type, string message)
	{
		ParseObject row = new ParseObject("Notification");
		row["To"] = "1001";
		row["From"] = "2002";
		row["FromName"] = "Bob";
		row["Type"] = type;
		row["Message"] = message;
		// Waiting on the save makes the row visible to the handler before the test advances the
		// engine.
		row.SaveAsync().Wait();
	}

	static void Handled()
	{
		// An empty Notification table means the handler read and deleted every row. This holds
		// only while no row addressed to someone else is pending.
		Wait(() => ParseStore.Rows("Notification").Count == 0);
	}

	[Fact]
	public void InvitationFromTheBattleFieldReachesTheFriendAndOpensTheRoom()
	{
		InMatchMaker(false);
		mm.battleField.friendId = "2002";
		mm.battleField.nameLabel.text = "Bob";
		EngineHost.Frame();
		mm.battleField.OnMatchClicked();
		Wait(() => Application.loadedLevelName == "GameScene2");
		ParseObject invite = Row("Notification", "To", "2002");
		Assert.Equal(("Invite", "1001", NotificationHandler.g_RoomName), (invite["Type"], invite["From"], invite["Message"]));
		// The room name starts with both Facebook ids and a run of digits, then "&Bob&50". The
		// same string is sent as the invite's Message.
		Assert.Matches("^10012002[0-9]+&Bob&50$", NotificationHandler.g_RoomName);
		Assert.True(GlobalVaribles.isNetworkMode);
	}

	[Fact]
	public void InvitationWaitsForSignInThenShowsThePanelAndAcceptJoinsTheRoom()
	{
		InMatchMaker(false);
		Arrives("Invite", "room&Me&50");
		// Two seconds pass with the panel hidden while the flag is false. Setting it lets the
		// pending invite be handled.
		Assert.False(EngineHost.RunUntil(() => panel.gameObject.activeSelf, 2f));
		GlobalVaribles.isParseInfoRetrieved = true;
		Handled();
		Assert.True(panel.gameObject.activeSelf && panel.challengeByWho.transform.parent.gameObject.activeSelf);
		Assert.False(panel.whoToChallenge.transform.parent.gameObject.activeSelf);
		Assert.Equal(("Bob", "2002", "room&Me&50"), (panel.challengeByWho.text, panel.challengeByWhoFbID, panel.message));

		// The frames around Accept let the engine finish the scene change before the level name is
		// read.
		EngineHost.Frame();
		panel.Accept();
		EngineHost.Frame();
		Assert.Equal("GameScene2", Application.loadedLevelName);
		Assert.Equal("room&Me&50", NotificationHandler.g_RoomName);
	}

	[Fact]
	public void CancelClosesOnlyThatRoomsPanelAndElsewhereANotificationShows()
	{
		InMatchMaker();
		Arrives("Invite", "room1");
		Handled();
		// A Cancel for another room is consumed but leaves room1's panel in place. Only the
		// matching Cancel destroys it.
		Arrives("Cancel", "room2");
		Handled();
		EngineHost.Frame();
		// Unity's == reports a destroyed object as null, so this checks that the panel still
		// exists.
		Assert.False(panel == null);
		Arrives("Cancel", "room1");
		Wait(() => panel == null);

		// Outside MatchMaker the game instantiates Prefabs/UI/Notification instead of the panel,
		// so that resource is registered before Home loads.
		GameObject prefab = EngineHost.Prefab("Notification");
		prefab.AddComponent<UINotification>().textlabel = Child<UILabel>(prefab, "Text");
		EngineHost.AddResource("Prefabs/UI/Notification", prefab);
		EngineHost.LoadScene("Home");
		Arrives("Invite", "room3");
		Handled();
		UINotification note = (UINotification)Assert.Single(Object.FindObjectsOfType(typeof(UINotification)));
		Assert.Equal("room3", note.message);
		Assert.StartsWith("Bob", note.textlabel.text);
	}

	[Fact]
	public void BusyAnswersTheChallengerWithMyName()
	{
		InMatchMaker();
		Arrives("Invite", "room&Me&50");
		Handled();
		EngineHost.Frame();
		panel.Busy();
		EngineHost.Frame();
		Assert.True(panel == null);
		// The invite was already consumed, so the single row left is the reply. Its message is the
		// room plus "&me", "me" being the Username taken from the default email.
		Wait(() => ParseStore.Rows("Notification").Count == 1);
		ParseObject busy = Row("Notification", "To", "2002");
		Assert.Equal(("Busy", "room&Me&50&me"), (busy["Type"], busy["Message"]));
	}

	[Fact]
	public void ChallengerSeesBusyAndCancelTellsTheFriend()
	{
		InMatchMaker();
		UIChallengePanel mine = null;
		// The challenger's GameScene2 holds only a FindPlayerScreen wired to a fresh panel,
		// captured in mine.
		EngineHost.RegisterScene("GameScene2", () => FindPlayer(mine = Panel()));
		UIFriendCell cell = New<UIFriendCell>("Cell");
		cell.nameLabel = Child<UILabel>(cell.gameObject, "Name");
		cell.nameLabel.text = "Bob";
		cell.friendId = "2002";
		EngineHost.Frame();
		cell.OnMatchClicked();
		Wait(() => Application.loadedLevelName == "GameScene2");
		EngineHost.Frame();
		Assert.Equal(("Bob", "2002"), (mine.whoToChallenge.text, mine.whoToChallengeFbID));
		// The outgoing invite is addressed to 2002 and is never consumed here. Deleting it lets
		// Handled wait for the Busy reply alone.
		ParseStore.Rows("Notification")[0].DeleteAsync().Wait();

		// The Busy message is the room name, "&" and the friend's name. The panel's label takes
		// the part after the room.
		Arrives("Busy", NotificationHandler.g_RoomName + "&Bobby");
		Handled();
		Assert.Equal("Bobby", mine.whoToChallenge.text);
		mine.Cancel();
		EngineHost.Frame();
		Assert.Equal("MatchMaker", Application.loadedLevelName);
		Wait(() => ParseStore.Rows("Notification").Count == 1);
		ParseObject cancel = Row("Notification", "To", "2002");
		Assert.Equal(("Cancel", NotificationHandler.g_RoomName), (cancel["Type"], cancel["Message"]));
	}
}
