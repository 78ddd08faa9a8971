/*
 * Plays the Tutorial scene for a signed-in new player and counts tapMe clones to follow its
 * prompts. The fact checks that enemies advance, pause with prompts shown, and lose a prompt when
 * shot. It then checks that the tutorial ends on the win screen with no cash reward.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// J6: the tutorial for a new player.
public class TutorialTests : GameTest
{
	static int TapMes()
	{
		// FindObjectsOfType skips inactive objects, so this counts only active tapMe(Clone)
		// objects.
		return Object.FindObjectsOfType(typeof(GameObject)).Count(o => o.name == "tapMe(Clone)");
	}

	[Fact]
	public void EnemiesPauseWithTapMeAndTheTutorialEndsOnTheWinScreenWithoutReward()
	{
		SignedIn();
		GameScene.Register();
		EngineHost.LoadScene("Tutorial");
		EngineHost.Frame();
		EngineHost.Frame();
		// After two frames the tutorial has placed its three enemies.
		Assert.Equal(3, GameScene.Enemies.childCount);
		EnemyTutorial first = (EnemyTutorial)GameScene.LiveEnemy();
		float x = first.transform.position.x;
		EngineHost.Run(1f);
		Assert.True(first.transform.position.x < x);

		Wait(() => first.isPaused, 8f);
		EngineHost.Frame();
		x = first.transform.position.x;
		EngineHost.Run(1f);
		// While paused, the first enemy holds its position for a whole second.
		Assert.Equal(x, first.transform.position.x);
		Assert.Equal(3, TapMes());
		GameScene.Shoot(first.gameObject);
		EngineHost.Frame();
		Assert.Equal(2, TapMes());

		Wait(() => {
			EnemyBase enemy = GameScene.LiveEnemy();
			if (enemy != null) {
				GameScene.Shoot(enemy.gameObject);
			}
			return GameScene.Result.gameObject.activeSelf;
		});
		EngineHost.Frame();
		Assert.True(GameScene.Result.isWin);
		Assert.True(GameScene.Result.winLabel.activeSelf);
		Assert.Equal(0, TapMes());
		// A tutorial win shows an empty reward label and leaves Cash at 0.
		Assert.Equal("", GameScene.Result.gainCash.text);
		Assert.Equal(0, Int(ParseHandler.player, "Cash"));
	}
}
