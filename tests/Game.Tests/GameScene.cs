/*
 * Builds, from plain GameObjects, what the game scripts in GameScene2, Tutorial and WorldMap
 * expect, wiring their fields by hand. Register hooks the builders to EngineHost, so a LoadScene
 * call or a scene change made by game code runs them. Common lays the battle ground shared by
 * GameScene2 and Tutorial. Enemy and Arrow make the prefabs that the spawners and the player
 * clone. The built pieces go into static fields that each build overwrites, and LiveEnemy and
 * Shoot use them to find a target and turn a tap into an arrow hit.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The scenes as the engine would load them: GameScene2 (single-play pieces; a network test adds its own
// NetworkHandler etc. after Build), Tutorial and WorldMap. The last built scene's pieces are kept below.
public static class GameScene
{
	/// <summary>
	/// Only the builders assign these, so after a reload they point at the newest build's objects.
	/// </summary>
	public static GamePlaySystem Play;
	public static EnemySpawnerHit Spawner;
	public static PlayerBaseHit Player;
	public static ArmorBase Armor;
	public static WinOrLose Result;
	public static StageComplete Complete;
	public static ScoreSystem Score;
	public static FindPlayerScreen Finder;
	public static TutorialSystem Tutorial;
	public static Transform Enemies;
	public static GameObject Wall1, Wall2;
	public static UIDifficulty Difficulty;
	public static LevelSystem Levels;
	public static UIDifficultyButton LevelButton;

	public static void Register()
	{
		EngineHost.RegisterScene("GameScene2", Build);
		EngineHost.RegisterScene("Tutorial", BuildTutorial);
		EngineHost.RegisterScene("WorldMap", BuildWorldMap);
	}

	/// <summary>
	/// Every GameObject already has a Transform and cannot take a second one, so for T = Transform
	/// the object's own transform is returned. Activity is set before parenting, so an object made
	/// inactive stays inactive under an active parent.
	/// </summary>
	public static T Make<T>(string name, GameObject parent = null, bool active = true) where T : Component
	{
		GameObject go = new GameObject(name);
		go.SetActive(active);
		if (parent != null) {
			go.transform.parent = parent.transform;
		}
		return typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
	}

	static GameObject Go(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
	{
		// The Transform path of Make gives a bare object. "Untagged" is Unity's default tag.
		GameObject go = Make<Transform>(name, parent, active).gameObject;
		go.tag = tag;
		return go;
	}

	/// <summary>
	/// Returns the prefab GameObject itself, not the added component.
	/// </summary>
	static GameObject Asset<T>(string name) where T : Component
	{
		GameObject go = EngineHost.Prefab(name);
		go.AddComponent<T>();
		return go;
	}

	// An enemy prefab: walking animator, health bar, sprite, collider, and a "Head" collider child.
	public static T Enemy<T>(string name) where T : EnemyBase
	{
		// Every enemy prefab gets the same speed, direction, attack cooldown and a kill score of
		// 30. One headShot prefab serves as both the headshot and the kill-message prefab.
		GameObject prefab = EngineHost.Prefab(name);
		prefab.tag = "EnemyTag";
		prefab.AddComponent<Animator>().Play("walk");
		prefab.AddComponent<HealthBar>();
		prefab.AddComponent<SpriteRenderer>();
		prefab.AddComponent<Collider2D>();
		// The Head child carries its own collider and the same tag, so hits on either collider are
		// seen as hits on an enemy.
		Go("Head", prefab, tag: "EnemyTag").AddComponent<Collider2D>();
		T enemy = prefab.AddComponent<T>();
		enemy.m_speed = 1;
		enemy.m_dir = -1;
		enemy.m_attackCoolDown = 0.2f;
		enemy.scoreKilled = 30;
		enemy.headShotPrefab = enemy.killMSGPrefab = EngineHost.Prefab("headShot");
		return enemy;
	}

	static GameObject Arrow(string name)
	{
		GameObject prefab = Asset<SpriteRenderer>(name);
		prefab.AddComponent<Collider2D>();
		prefab.AddComponent<ArrowBaseHit>().hitEffectPrefab = EngineHost.Prefab("hitEffect");
		return prefab;
	}

	// What every battle scene holds: Parse, camera, walls, shoot points, the tapping player, the result screen.
	static void Common()
	{
		// Each call adds a new ParseHandler, camera, walls and player to the scene being built.
		Make<ParseHandler>("Parse");
		Go("Main Camera", tag: "MainCamera").AddComponent<Camera>();
		Wall1 = Go("Wall1", tag: "Tower1");
		Wall2 = Go("Wall2", tag: "Tower2");
		foreach (GameObject wall in new[] { Wall1, Wall2 }) {
			wall.AddComponent<HealthBar>();
			wall.AddComponent<Collider2D>();
		}
		// The two shoot points mirror each other on x. The local player fires from ShootPoint1,
		// and MatchTests' opponent fires from ShootPoint2.
		Go("ShootPoint1", tag: "ShootPoint1").transform.position = new Vector3(-11.98232f, 0.3618698f, 0);
		Go("ShootPoint2", tag: "ShootPoint2").transform.position = new Vector3(11.98232f, 0.3618698f, 0);
		GameObject player = Go("Player", tag: "PlayerTag");
		Player = player.AddComponent<PlayerBaseHit>();
		Player.animBody = Make<Animator>("Body", player);
		Player.animHead = Make<Animator>("PlayerHead", player);
		Player.animMask = Make<Animator>("Mask", player);
		// Find works here because ShootPoint1 was just created active.
		Player.shootPoint = GameObject.Find("ShootPoint1").transform;
		Player.arrowPrefabs = new[] { Arrow("arrowHit"), Arrow("ninjaStar") };
		Player.energyBar = Make<EnergyBar>("EnergyBar");
		Player.myWall = Wall1;
		Player.enemyWall = Wall2;
		Player.m_Energy = 100;
		Player.m_Power = 10;
		player.AddComponent<SwipeToolHit>().player = Player;
		// The result screen starts inactive. Tests treat its activeSelf as the sign that a game
		// has ended.
		GameObject result = Go("WinOrLose", active: false);
		Result = GameTest.Filled(result.AddComponent<WinOrLose>());
		Result.winLabel = Go("Win", result);
		Result.loseLabel = Go("Lose", result);
		Enemies = Go("Enemies").transform;
	}

	public static void Build()
	{
		Common();
		// Common runs first because the spawner, armor and finder below read Player, Result and
		// Enemies.
		Play = GameTest.Filled(Go("GamePlay").AddComponent<GamePlaySystem>());
		Play.winScreen = Go("WinScreen", active: false);
		Complete = GameTest.Filled(Play.winScreen.AddComponent<StageComplete>());
		Complete.bars = new[] { Go("Bar", Play.winScreen) };

		Spawner = Make<EnemySpawnerHit>("Spawner");
		Flyer flyer = Enemy<Flyer>("flyer");
		flyer.balloonPrefab = Asset<Balloon>("balloon");
		// There are four enemy kinds. Only the flyer carries a balloon prefab.
		Spawner.enemyPrefabs = new[] { Enemy<EnemyBase>("Orc").gameObject, Enemy<Burrower>("Burrower").gameObject,
			Enemy<Bomber>("bomber").gameObject, flyer.gameObject };
		Spawner.enemyList = Enemies;
		Spawner.spwanBtns = Go("SpawnButtons");
		Spawner.gamePlaySystem = Play;

		Armor = Make<ArmorBase>("Armor");
		GameObject armor = Armor.gameObject;
		// The armor drives the player's own animators rather than copies of them.
		Armor.headAnimator = Player.animHead;
		Armor.bodyAnimator = Player.animBody;
		Armor.maskAnimator = Player.animMask;
		Armor.healthbar = Make<EnergyBar>("TowerBar", armor);
		Armor.model = Make<Transform>("Model", armor);
		Armor.towerRender = Make<SpriteRenderer>("Tower", armor);
		Armor.towerCollapseAnimator = Make<Animator>("Collapse", armor, false);
		Armor.beingAttack = Go("BeingAttack", armor);
		Armor.winOrLose = Result;

		Score = GameTest.Filled(Make<ScoreSystem>("ScoreSystem"));
		Score.winOrLose = Result;

		Finder = GameTest.Filled(Make<FindPlayerScreen>("FindPlayer"));
		Finder.cover = Go("Cover", Finder.gameObject, false);
		Finder.searching = Go("Searching", Finder.gameObject, false);
		Finder.energyBar = Player.energyBar.gameObject;
		Finder.spwanBtns = Spawner.spwanBtns;
	}

	static void BuildTutorial()
	{
		Common();
		Tutorial = GameTest.Filled(Make<TutorialSystem>("TutorialSystem"));
		EnemyTutorial enemy = Enemy<EnemyTutorial>("Orc");
		enemy.tapMePrefab = EngineHost.Prefab("tapMe");
		Tutorial.enemyPrefabs = new[] { enemy.gameObject };
		Tutorial.enemyList = Enemies;
		Tutorial.winOrLose = Result;
	}

	// Level select: difficulty choice over twelve stage icons (levels 1 to 4) and one level's buttons.
	static void BuildWorldMap()
	{
		GameObject root = Go("UI Root (2D)");
		Levels = Make<LevelSystem>("Levels", root);
		// There are twelve icons. LevelSelectTests expects icon i enabled while i < (level - 1) *
		// 3 + stage.
		Levels.iconList = new UIButton[12];
		for (int i = 0; i < Levels.iconList.Length; i++) {
			Levels.iconList[i] = Make<UIButton>("Icon" + i, Levels.gameObject);
		}
		Difficulty = Make<UIDifficulty>("Difficulty", root);
		Difficulty.group = Go("Group", Difficulty.gameObject);
		Difficulty.label = Make<UILabel>("Label", Difficulty.gameObject);
		Difficulty.mediumBtn = Make<UIButton>("Medium", Difficulty.group);
		Difficulty.hardBtn = Make<UIButton>("Hard", Difficulty.group);
		Difficulty.lock1 = Go("Lock1", Difficulty.group, false);
		Difficulty.lock2 = Go("Lock2", Difficulty.group, false);
		Difficulty.levelSystem = Levels;
		LevelButton = Make<UIDifficultyButton>("Level3", root);
		LevelButton.anim = LevelButton.gameObject.AddComponent<Animation>();
		LevelButton.level = 3;
	}

	// The first started, living enemy, or null.
	public static EnemyBase LiveEnemy()
	{
		// Spawned enemies are children of Enemies. A dead one has health at or below zero or a tag
		// other than EnemyTag (MatchTests waits for "Dead").
		return Enemies.Cast<Transform>().Select(t => t.GetComponent<EnemyBase>()).FirstOrDefault(e => e.tag == "EnemyTag" && e.m_health > 0);
	}

	// Taps at the target until the player launches an arrow, then the host reports the arrow meeting it
	// (no target: the arrow flies to the tapped point).
	public static ArrowBaseHit Shoot(GameObject target, Vector2 point = default)
	{
		ArrowBaseHit arrow = null;
		// It tries up to 40 taps, two frames each, and stops at the first arrow whose hit is still
		// false, so arrows from earlier shots are skipped.
		for (int i = 0; i < 40 && arrow == null; i++) {
			EngineHost.Tap(target != null ? (Vector2)target.transform.position : point);
			EngineHost.Frame();
			EngineHost.Frame();
			arrow = Object.FindObjectsOfType(typeof(ArrowBaseHit)).Cast<ArrowBaseHit>().FirstOrDefault(a => !a.hit);
		}
		Assert.NotNull(arrow);
		if (target != null) {
			// EngineHost runs no physics, so the test reports the arrow entering the target's
			// trigger itself.
			EngineHost.TriggerEnter(arrow.gameObject, target);
		}
		return arrow;
	}
}
