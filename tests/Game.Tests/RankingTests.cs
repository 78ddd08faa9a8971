/*
 * Checks the ranking panel and the user detail views against Player rows in the Parse store. The
 * rank fact adds twelve other players with known scores beside the signed-in one and reads the ten
 * cells the panel builds. The theory reads the level, experience, slider and title that the detail
 * views show for given win, loss and rank values.
 */
using System.Linq;
using Parse;
using UnityEngine;
using Xunit;

// J11: the player's level, exp and titles, and the ranking by Score.
public class RankingTests : GameTest
{
	static void OtherPlayer(int k)
	{
		ParseObject p = new ParseObject("Player");
		p["Email"] = "p" + k + "@example.com";
		p["Username"] = "p" + k;
		// * and % share precedence, so this is 85 + ((k * 5) % 12) * 10. Because 5 and 12 share no
		// factor, k = 0..11 hits each remainder once, giving scores 85 to 195 in tens. For
		// example, k = 7 gives 35 % 12 = 11 and a score of 195.
		p["Score"] = 85 + k * 5 % 12 * 10;
		// Players p7, p2 and p9 get characters 2, 3 and 1, which the avatar check reads as
		// avatar02, avatar03 and avatar01.
		p["CharacterInUse"] = k % 3 + 1;
		p.SaveAsync().Wait();
	}

	[Fact]
	public void RankPanelShowsMyRankAndTheTopTenByScore()
	{
		SignedIn(values: new (string, object)[] { ("Win", 30), ("Loss", 10), ("Score", 130) });
		for (int k = 0; k < 12; k++) {
			OtherPlayer(k);
		}
		GameObject cell = EngineHost.Prefab("RankCell");
		Filled(cell.AddComponent<UIRankCell>());
		UIRankPanel panel = Filled(New<UIRankPanel>("RankPanel"));
		(panel.cellPrefab, panel.totalCellCount) = (cell, 10);
		EngineHost.Frame();
		UIRankCell[] cells = panel.rankPanel.Cast<Transform>().Select(t => t.GetComponent<UIRankCell>()).ToArray();
		Wait(() => panel.myRank.text != "" && cells[9].mName.text != "");

		// Seven other players score above 130 (135 up to 195), so the signed-in player is rank 8.
		Assert.Equal(("me", "130", "WIN: 30", "LOSES: 10", "LEVEL 1", "RANK 8"), (panel.myName.text, panel.myScore.text, panel.myWin.text, panel.myLose.text, panel.myLevel.text, panel.myRank.text));
		Assert.Equal("1. p7 195,2. p2 185,3. p9 175,4. p4 165,5. p11 155,6. p6 145,7. p1 135,8. me 130,9. p8 125,10. p3 115",
			string.Join(",", cells.Select(c => c.mRank.text + " " + c.mName.text + " " + c.mScore.text)));
		Assert.Equal("avatar02,avatar03,avatar01", string.Join(",", cells.Take(3).Select(c => c.mAvatar.spriteName)));
	}

	[Theory]
	[InlineData(30, 10, 4, "LEVEL 1 (RANK1)", "EXP:  130/300", "Commander")]
	[InlineData(1, 5, 0, "LEVEL 0 (RANK0)", "EXP:  0/100", "Noobinator")]
	[InlineData(201, 0, 1, "LEVEL 4 (RANK4)", "EXP:  1005/1000", "Noob")]
	public void DetailsShowLevelExpAndTitles(int win, int loss, int rank, string level, string exp, string title)
	{
		SignedIn(values: new (string, object)[] { ("Win", win), ("Loss", loss), ("Rank", rank), ("Cash", 70), ("Gold", 8) });
		UIUserDetails details = Filled(New<UIUserDetails>("Details"));
		GameObject prefab = EngineHost.Prefab("Detail");
		Filled(prefab.AddComponent<UIUserDetail>());
		UIUserDetail detail = Object.Instantiate(prefab).GetComponent<UIUserDetail>();
		EngineHost.Frame();

		Assert.Equal(("me", win.ToString(), loss.ToString(), level, exp), (details.nameLabel.text, details.totolWinLabel.text, details.totalLoseLabel.text, details.rankLabel.text, details.expLabel.text));
		// Substring(6) drops "EXP:  " and the split gives the two numbers. For 130/300 the slider
		// must read about 0.433, and for 1005/1000 it must read 1.005.
		string[] part = exp.Substring(6).Split('/');
		Assert.Equal(float.Parse(part[0]) / float.Parse(part[1]), details.expSlider.value, 3);
		Assert.Equal(("me", "70", "8", title), (detail.nameLabel.text, detail.cashLabel.text, detail.goldLabel.text, detail.levelLabel.text));
	}
}
