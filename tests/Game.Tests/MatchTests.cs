/*
 * Plays 1v1 matches through PhotonHost. The test reaches a room from Home's 1v1 button, feeds the
 * opponent's calls with PhotonHost.Receive and reads the local player's calls from
 * PhotonHost.Sent. GameScene2 is rebuilt by GameScene.Build plus AddNetwork, which also sets the
 * button and armor fields. StartMatch runs the whole handshake up to the first spawned enemy. Each
 * test then checks spawns, shots, deaths and scores, and the stored Win, Loss and Score after the
 * result screen.
 */
using System.Linq;
using Parse;
using UnityEngine;
using Xunit;

// J7: 1v1 matches in GameScene2, the opponent played by the host through the Photon stand-in.
public class MatchTests : GameTest
{
	UISpawnButton button;
	ArmorNetwork armor;

	// GameScene2's network parts: the NetworkHandler, the opponent's player and armor, a spawn button.
	void AddNetwork()
	{
		// The tag is set here on the NetworkHandler object.
		GameObject go = new GameObject("NetworkHandler") { tag = "NetworkHandler" };
		go.AddComponent<PhotonView>();
		NetworkHandler net = go.AddComponent<NetworkHandler>();
		net.player = GameScene.Player;
		net.spawner = GameScene.Spawner;
		net.findPlayerScreen = GameScene.Finder;
		net.scoreSystem = GameScene.Score;
		PlayerNetworkHit other = GameScene.Make<PlayerNetworkHit>("OtherPlayer");
		net.otherPlayer = other;
		other.animBody = GameScene.Make<Animator>("Body", other.gameObject);
		other.animHead = GameScene.Make<Animator>("Head", other.gameObject);
		other.animMask = GameScene.Make<Animator>("Mask", other.gameObject);
		other.shootPoint = GameObject.Find("ShootPoint2").transform;
		// The opponent fires the same arrow prefabs as the local player.
		other.arrowPrefabs = GameScene.Player.arrowPrefabs;
		armor = net.otherArmor = Filled(GameScene.Make<ArmorNetwork>("OtherArmor"));
		armor.headAnimator = other.animHead;
		armor.bodyAnimator = other.animBody;
		armor.maskAnimator = other.animMask;
		armor.towerRender = GameScene.Make<SpriteRenderer>("Tower", armor.gameObject);
		armor.towerCollapseAnimator = GameScene.Make<Animator>("Collapse", armor.gameObject, false);
		button = Filled(GameScene.Make<UISpawnButton>("SpawnOrc", GameScene.Spawner.spwanBtns));
		button.gameObject.AddComponent<UIButton>();
		button.spawner = GameScene.Spawner;
		button.m_CoolDown = 1;
		button.m_MaxNumber = 3;
	}

	void Ready(params (string, object)[] row)
	{
		// The caller's values come after the defaults, and SignedIn assigns them in order, so a
		// repeated key takes the caller's value.
		SignedIn(values: new (string, object)[] { ("WeaponInUse", 2), ("CharacterInUse", 1), ("Weapon2Level", 1) }.Concat(row).ToArray());
		PhotonNetwork.ConnectUsingSettings("v0.1");
		GameScene.Register();
		// This replaces Register's builder, so every GameScene2 load runs Build and then
		// AddNetwork.
		EngineHost.RegisterScene("GameScene2", () => { GameScene.Build(); AddNetwork(); });
	}

	// From Home's 1v1 button to a started match against "Bob" (tower level as given).
	void StartMatch(bool master, int tower, params (string, object)[] row)
	{
		Ready(row);
		if (!master) {
			// The room must exist before the click so the join finds it instead of creating a new
			// one.
			PhotonHost.OpenRoom("their room", "Bob");
		}
		New<UIActions>("Actions").On1v1Clicked();
		Wait(() => PhotonNetwork.room != null);
		if (master) {
			PhotonHost.OpponentJoins("Bob");
		}
		// The first four arguments are the Username "me", the Facebook id, character 1 and weapon
		// 2, as set up in Ready.
		Assert.Equal(new object[] { "me", "1001", 1, 2 }, Sent("ReceivePlayerInfo").Take(4));
		Assert.Equal(master, PhotonNetwork.isMasterClient);
		Assert.Equal((master ? "Tower1" : "Tower2", master ? Team.Player1 : Team.Player2), (GameScene.Wall1.tag, GlobalVaribles.team));

		PhotonHost.Receive("ReceivePlayerInfo", "Bob", "2002", 2, 1, tower, 0, 0);
		Wait(() => GameScene.Finder.playerName2.text == "Bob");
		// The opponent's tower health is looked up with the tower level minus one, so level 2
		// reads TowerHPs[1].
		Assert.Equal(GlobalVaribles.TowerHPs[tower - 1], GlobalVaribles.TowerHealth2);
		// Together these pin the start to between 4.8 and 5.3 seconds after the opponent's info
		// arrives.
		EngineHost.Run(4.8f);
		Assert.False(GlobalVaribles.isNetworkGameStarted);
		Wait(() => GlobalVaribles.isNetworkGameStarted, 0.5f);
		// The stored Loss is 1 once the match starts. The winning test later sees it back at 0.
		Saved("Loss", 1);
		EngineHost.Frame();
		button.SpawnOne();
	}

	static object[] Sent(string method)
	{
		// It waits up to 3 seconds for a send and returns the arguments of the latest one.
		Wait(() => PhotonHost.Sent.Any(s => s.Method == method), 3f);
		return PhotonHost.Sent.Last(s => s.Method == method).Args;
	}

	static EnemyBase Enemy(string id)
	{
		EnemyBase enemy = null;
		// The assignment inside the lambda keeps the enemy that satisfied the wait.
		Wait(() => (enemy = GameScene.Enemies.Cast<Transform>().Select(t => t.GetComponent<EnemyBase>()).FirstOrDefault(e => e.id == id)) != null);
		return enemy;
	}

	static void NextLoadsMatchMaker()
	{
		GameScene.Result.OnNextClicked();
		EngineHost.Frame();
		Assert.Equal("MatchMaker", Application.loadedLevelName);
	}

	[Fact]
	public void MasterCreatesTheRoomTradesMovesAndLosesOnTime()
	{
		StartMatch(true, 2, ("Win", 3));
		// The local enemy's id is the spawn call's third argument with "0" appended, like "their0"
		// for the received spawn.
		EnemyBase mine = Enemy((string)Sent("ReceiveEnemySpawn")[2] + "0");
		Assert.Equal(Team.Player1, mine.team);

		PhotonHost.Receive("ReceiveEnemySpawn", 0, new Vector3(15, -3, -8), "their", 1);
		EnemyBase theirs = Enemy("their0");
		Assert.Equal((Team.Player2, -1), (theirs.team, theirs.m_dir));
		GameScene.Shoot(theirs.gameObject);
		Assert.InRange(((Vector2)Sent("ReceiveAttachLaunch")[0] - (Vector2)theirs.transform.position).magnitude, 0f, 1f);
		Assert.Equal("their0", Sent("ReceiveEnemyDie")[0]);

		PhotonHost.Receive("ReceiveAttachLaunch", new Vector2(-5, 0), 2);
		Wait(() => Object.FindObjectsOfType(typeof(ArrowBaseHit)).Cast<ArrowBaseHit>().Any(a => a.team == Team.Player2));
		PhotonHost.Receive("ReceiveEnemyDie", mine.id);
		Wait(() => mine.tag == "Dead");

		// Clearing Sent makes the next Sent call wait for a fresh score send.
		PhotonHost.Sent.Clear();
		PhotonHost.Receive("ReceivePlayerScore", 500);
		Wait(() => GameScene.Score.otherScoreLabel.text == "500");
		Assert.Equal(ScoreSystem.GetTotalScore(), Sent("ReceivePlayerScore")[0]);
		// No wall falls in this test, so the match ends on its timer, which can take up to 90
		// seconds.
		Wait(() => GameScene.Result.gameObject.activeSelf, 90);
		Assert.False(GameScene.Result.isWin);
		// The stored Win stays 3 and the loss makes 1, so Score must equal CalcuScore(3, 1).
		ParseObject row = Saved("Score", GlobalVaribles.CalcuScore(3, 1));
		Assert.Equal((3, 1), (Int(row, "Win"), Int(row, "Loss")));
		NextLoadsMatchMaker();
	}

	[Fact]
	public void SecondPlayerJoinsTheOpenRoomAndWinsByTheFallenWall()
	{
		StartMatch(false, 1, ("TowerInUse", 3));
		EnemyBase mine = Enemy((string)Sent("ReceiveEnemySpawn")[2] + "0");
		Assert.Equal(Team.Player2, mine.team);
		Wait(() => {
			// Contact is reported on every poll until the opponent's wall falls.
			EngineHost.TriggerStay(mine.gameObject, GameScene.Wall2);
			return GameScene.Result.gameObject.activeSelf;
		});
		Assert.True(GlobalVaribles.TowerHealth2 <= 0 && GameScene.Result.isWin);
		Assert.Equal("tower01_b", armor.towerRender.sprite.name);
		ParseObject row = Saved("Score", GlobalVaribles.CalcuScore(1, 0));
		Assert.Equal((1, 0), (Int(row, "Win"), Int(row, "Loss")));
		NextLoadsMatchMaker();
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void AnAcceptedChallengeJoinsItsRoomByNameOrCreatesItHidden(bool open)
	{
		Ready();
		if (open) {
			PhotonHost.OpenRoom("room&Me&50", "Bob");
		}
		UINotification note = New<UINotification>("Note");
		note.message = "room&Me&50";
		// OnAccepted joins the named room when it is open. Otherwise it creates the room hidden
		// and becomes its master, taking Player1.
		note.OnAccepted();
		Wait(() => PhotonNetwork.room != null);
		Assert.Equal(("room&Me&50", !open, open), (PhotonNetwork.room.name, PhotonNetwork.isMasterClient, PhotonNetwork.room.visible));
		Assert.Equal(open ? Team.Player2 : Team.Player1, GlobalVaribles.team);
	}
}
