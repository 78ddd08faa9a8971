/*
 * Plays stages of GameScene2 in single play through the GameScene helpers, starting each stage
 * from a UIDifficultyButton. StartStage signs in with a hero using weapon 2 at level 1 plus any
 * extra row values, registers the scene, sets the difficulty and clicks the level button.
 * NextEnemy and ShootAllUntilComplete wait for and shoot the live enemies. The facts check enemy
 * movement, kills, headshots, a wall loss, a burrower and combo scoring, plus the reward and
 * progress saved to the Player row after each result.
 */
using System.Collections.Generic;
using System.Linq;
using Parse;
using UnityEngine;
using Xunit;

// J5: stages of GameScene2 in single play, started from their level button.
public class StageBattleTests : GameTest
{
	static readonly (string, object)[] Hero = { ("WeaponInUse", 2), ("CharacterInUse", 1), ("Weapon2Level", 1) };

	static void StartStage(int difficulty, int level, int stage, params (string, object)[] row)
	{
		// Extra row values go after Hero, so a key given in both appears twice in the array passed
		// to SignedIn.
		SignedIn(values: Hero.Concat(row).ToArray());
		GameScene.Register();
		GlobalVaribles.difficulty = difficulty;
		UIDifficultyButton button = New<UIDifficultyButton>("Level");
		button.level = level;
		// The hard button is clicked only when stage is 3, and any other value clicks easy; stage
		// is used for nothing else.
		if (stage == 3) {
			button.OnHardClicked();
		}
		else {
			button.OnEasyClicked();
		}
		Wait(() => Application.loadedLevelName == "GameScene2");
	}

	static EnemyBase NextEnemy()
	{
		EnemyBase enemy = null;
		// The assignment inside the condition keeps the enemy found on the check that passes.
		Wait(() => (enemy = GameScene.LiveEnemy()) != null);
		return enemy;
	}

	// Shoots every enemy that comes until the stage-complete screen shows its score.
	static void ShootAllUntilComplete(float seconds)
	{
		Wait(() => {
			EnemyBase enemy = GameScene.LiveEnemy();
			if (enemy != null) {
				GameScene.Shoot(enemy.gameObject);
			}
			// Shooting repeats on every check until the complete screen's score label is filled
			// in.
			return GameScene.Complete.scoreLabel.text != "";
		}, seconds);
	}

	[Fact]
	public void StagePlayedToTheWinScreenSavesProgressAndCash()
	{
		StartStage(1, 1, 1);
		List<string> killed = new List<string>();
		// Each loop takes the next live enemy, checks that it moves left over 0.2 s, and kills it
		// with one shot.
		while (killed.Count < 3) {
			EnemyBase orc = NextEnemy();
			float x = orc.transform.position.x;
			EngineHost.Run(0.2f);
			Assert.True(orc.transform.position.x < x);
			GameScene.Shoot(orc.gameObject);
			Assert.Equal("Dead", orc.tag);
			killed.Add(orc.name);
		}
		Wait(() => GameScene.Complete.scoreLabel.text != "");

		Assert.All(killed, name => Assert.Equal("Orc(Clone)", name));
		Assert.Equal("90", GameScene.Play.scoreLabel.text);
		Assert.Equal("Score : 92", GameScene.Complete.scoreLabel.text); // 90 * (1 + 0.01 + 0.02): a 2 and a 3 in a row
		Assert.Equal("59", GameScene.Complete.gainCash.text); // 50 + difficulty 1 * 92 * 0.1
		ParseObject row = Saved("Cash", 59);
		// Winning stage 1-1 saves progress as level 1, stage 2.
		Assert.Equal((1, 2), (Int(row, "CurrentGameLevel"), Int(row, "CurrentGameStage")));
	}

	[Fact]
	public void WallBroughtDownShowsTheLoseScreenWithHalfTheScore()
	{
		StartStage(1, 1, 1);
		// Child 0 is the head, so the first enemy dies by headshot before the wall falls.
		GameScene.Shoot(NextEnemy().transform.GetChild(0).gameObject);
		Wait(() => {
			foreach (Transform enemy in GameScene.Enemies) {
				if (enemy.tag == "EnemyTag") {
					// Every live enemy is made to touch the first wall on each check, which wears
					// the wall down until the result screen opens.
					EngineHost.TriggerStay(enemy.gameObject, GameScene.Wall1);
				}
			}
			return GameScene.Result.gameObject.activeSelf;
		}, 20);
		EngineHost.Frame();

		Assert.True(GlobalVaribles.TowerHealth1 <= 0);
		Assert.False(GameScene.Result.isWin);
		Assert.Equal((false, true), (GameScene.Result.winLabel.activeSelf, GameScene.Result.loseLabel.activeSelf));
		Assert.Equal("1", GameScene.Result.gainCash.text); // a headshot scores 2
		// A loss leaves the stage where it was.
		Assert.Equal(1, Int(Saved("Cash", 1), "CurrentGameStage"));
	}

	[Fact]
	public void ABurrowerRisesFromALongTunnel()
	{
		StartStage(1, 1, 1);
		// Prefab index 1 is placed directly under the Enemies parent at a fixed spot instead of
		// being spawned.
		GameObject go = (GameObject)Object.Instantiate(GameScene.Spawner.enemyPrefabs[1], new Vector3(10, -3, -8), Quaternion.identity);
		go.transform.parent = GameScene.Enemies;
		EngineHost.Frame();
		Burrower burrower = go.GetComponent<Burrower>();
		// The value is set after the first frame so that it replaces the length drawn in Start
		// before the rise.
		burrower.burrowLength = 5f; // as Start may draw it
		Animator anim = go.GetComponent<Animator>();
		Wait(() => anim.GetInteger("ActionStage") == 11);
		// By ActionStage 11 the burrower is still more than 0.3 below the point where it was born.
		Assert.True(go.transform.position.y < burrower.bornPos.y - 0.3f);
	}

	[Fact]
	public void HardModeTakesHeadshotsOnly()
	{
		StartStage(3, 1, 1, ("Difficulty", 3));
		EnemyBase orc = NextEnemy();
		GameObject head = orc.transform.GetChild(0).gameObject;
		int health = orc.m_health;
		GameScene.Shoot(orc.gameObject);
		// In hard mode a body shot leaves health unchanged.
		Assert.Equal(health, orc.m_health);
		GameScene.Shoot(head);
		Assert.Equal(health - 30, orc.m_health); // a bow's 15, doubled
		GameScene.Shoot(head);
		// The second headshot kills the orc.
		Assert.Equal("Dead", orc.tag);
		Assert.Equal("30", GameScene.Play.scoreLabel.text);
	}

	[Fact]
	public void StageFourThreeUnlocksTheNextDifficultyAndResetsProgress()
	{
		// Stage 3 selects the hard button at level 4, and the wait below allows up to 120 seconds
		// for every wave.
		StartStage(1, 4, 3, ("CurrentGameLevel", 4), ("CurrentGameStage", 3));
		HashSet<string> kinds = new HashSet<string>();
		Wait(() => {
			EnemyBase enemy = GameScene.LiveEnemy();
			if (enemy != null) {
				kinds.Add(enemy.name);
				GameScene.Shoot(enemy.gameObject);
			}
			return GameScene.Complete.scoreLabel.text != "";
		}, 120);
		// The stage must send all four enemy kinds.
		Assert.True(kinds.SetEquals(new[] { "Orc(Clone)", "Burrower(Clone)", "bomber(Clone)", "flyer(Clone)" }));
		// Beating stage 4-3 on difficulty 1 saves difficulty 2 and resets progress to level 1,
		// stage 1.
		ParseObject row = Saved("Difficulty", 2);
		Assert.Equal((1, 1), (Int(row, "CurrentGameLevel"), Int(row, "CurrentGameStage")));
		Assert.True(GlobalVaribles.isNewDifficultyUnlocked);

		GameScene.Play.OnNextClicked();
		EngineHost.Frame();
		EngineHost.Frame();
		Assert.Equal("WorldMap", Application.loadedLevelName);
		Assert.Contains("Medium mode unlocked!", Popups());
		Assert.True(GameScene.Difficulty.mediumBtn.isEnabled);
	}

	[Fact]
	public void CombosCountUntilAMissAndRaiseTheStageScoreAndReward()
	{
		StartStage(2, 1, 1, ("Difficulty", 2));
		EnemyBase first = NextEnemy();
		GameScene.Shoot(first.gameObject);
		GameScene.Shoot(first.gameObject);
		// The shot at (0, 5) with no target is the miss that ends the combo. Waiting for its hit
		// flag makes it land before the other enemies are shot.
		ArrowBaseHit miss = GameScene.Shoot(null, new Vector2(0, 5));
		Wait(() => miss.hit);
		ShootAllUntilComplete(60);

		StageComplete complete = GameScene.Complete;
		// The labels read X2 for two in a row, X1 for three, four and five, and X5 for numberRin1,
		// matching the weights in the score comment below.
		Assert.Equal(new[] { "X2", "X1", "X1", "X1", "X5" }, new[] { complete.number2in1, complete.number3in1,
			complete.number4in1, complete.number5in1, complete.numberRin1 }.Select(l => l.text));
		Assert.Equal("Score : 176", complete.scoreLabel.text); // 90 * (1 + 2*0.01 + 0.02 + 0.04 + 0.08 + 5*0.16)
		Assert.Equal("85", complete.gainCash.text); // 50 + difficulty 2 * 176 * 0.1
		Saved("Cash", 85);
	}
}
