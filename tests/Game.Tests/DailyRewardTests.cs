using UnityEngine;
using Xunit;

// J12: the daily reward on a row not yet stamped, then on the stamped row.
public class DailyRewardTests : GameTest
{
	[Fact]
	public void RewardOnlyUntilStamped()
	{
		SignedIn();
		GameObject panel = new GameObject("RewardPanel");
		for (int day = 0; day < 2; day++) {
			panel.SetActive(false);
			New<DailyLoginReward>("Reward").rewardPanel = panel;
			EngineHost.Frame();
			Assert.Equal(day == 0, panel.activeSelf);
			Wait(() => Equals(Saved()["Stamped"], true));
			Assert.Equal(5, Int(Saved(), "Gold"));
			Assert.Equal(5, Int(ParseHandler.player, "Gold"));
		}
	}
}
