/*
 * Checks that the world map opens difficulties and stage icons from the stored progress, and that
 * a level button starts GameScene2 at the expected stage.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// J4: the world map locks difficulties and stages by the stored progress and starts the chosen stage.
public class LevelSelectTests : GameTest
{
	[Theory]
	[InlineData(1, 1, 2)]
	[InlineData(2, 2, 1)]
	[InlineData(3, 3, 1)]
	public void WorldMapLocksByProgressAndStartsTheChosenStage(int difficulty, int level, int stage)
	{
		SignedIn(values: new (string, object)[] { ("Difficulty", difficulty), ("CurrentGameLevel", level), ("CurrentGameStage", stage) });
		GameScene.Register();
		EngineHost.LoadScene("WorldMap");
		EngineHost.Frame();
		UIDifficulty map = GameScene.Difficulty;
		// This counts the open stage icons. For example, level 2, stage 1 gives (2 - 1) * 3 + 1 =
		// 4.
		int open = (level - 1) * 3 + stage;
		Assert.Equal(new[] { "Easy", "Medium", "Hard" }[difficulty - 1], map.label.text);
		Assert.Equal(new[] { difficulty >= 2, difficulty < 2, difficulty == 3, difficulty < 3 },
			new[] { map.mediumBtn.isEnabled, map.lock1.activeSelf, map.hardBtn.isEnabled, map.lock2.activeSelf });
		Assert.Equal(Enumerable.Range(0, 12).Select(i => i < open), GameScene.Levels.iconList.Select(b => b.isEnabled));
		Assert.Equal(difficulty == 3, Popups().Contains("Zombies can only be killed by HEADSHOT in hard mode!"));

		map.OnEasyClicked();
		EngineHost.Frame();
		// Easy opens all 12 icons once a harder difficulty has been reached. Otherwise the same
		// icons stay open.
		Assert.Equal(difficulty > 1 ? 12 : open, GameScene.Levels.iconList.Count(b => b.isEnabled));

		GameScene.LevelButton.OnNormalClicked();
		Wait(() => Application.loadedLevelName == "GameScene2");
		EngineHost.Frame();
		Assert.Equal("STAGE 3 - 2", GameScene.Play.levelLabel.text);
	}
}
