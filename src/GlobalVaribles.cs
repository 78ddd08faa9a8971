/*
 * Holds the game's shared state as static fields used across scenes: sign-in and match flags, the
 * current game, kill statistics, tuning values from the downloaded Settings row, and fixed level
 * layouts. SetupGameParameters copies the tuning values and must run after ParseHandler.settingObj
 * holds them. The combo and mass-kill counters keep private state that ResetKillStatistic
 * restores. Each Reset method clears a different subset of the fields.
 */
using UnityEngine;
using System;
using System.Collections;

public static class GlobalVaribles
{
	// Sign-in and match flags
	public static bool isNetworkMode;
	public static bool isNetworkGameStarted;
	public static bool isNewDifficultyUnlocked;
	public static bool isFacebookLoggedin;
	public static bool isFriendListRetrieved;
	public static bool isGameServerInitialized;
	public static bool isNotificationInitialized;
	public static bool isParseInfoRetrieved;
	public static bool isGameSettingDownloaded;
	public static bool isGamePriceDownloaded;

	// The game being played
	public static Team team = Team.Player1;
	public static int level2Play = 1;
	public static int stage2Play = 1;
	public static int difficulty = -1;
	public static int TowerHealth1 = 200;
	/// <summary>
	/// Both walls start at 200. ResetGameValueForMultiplay replaces the opponent's value with
	/// TowerHPs[0], and ReceivePlayerInfo later replaces it with the opponent's real total.
	/// </summary>
	public static int TowerHealth2 = 200;
	public static string otherPlayerName = string.Empty;
	public static string whoToChallenge = string.Empty;
	public static string whoToChallengeFbID = string.Empty;

	// Combo statistics shown by StageComplete
	public static int number2in1;
	public static int number3in1;
	public static int number4in1;
	public static int number5in1;
	public static int numberRin1;
	static int comboCount;
	static int massKillCount;
	/// <summary>
	/// Starting at -10 keeps the first kill from ever being within a second of it. At Time.time 0.5
	/// the gap is 10.5, so the count starts at 1.
	/// </summary>
	static float lastKillTime = -10f;

	// Parameters from the Settings row
	public static int[] TowerHPs = new int[5];
	public static int[] ArmorHPs = new int[6];
	public static int[] HelmetHPs = new int[6];
	public static int[] ZombieHPs = new int[4];
	public static int[] ZombieAtks = new int[4];
	public static float[] ZombieHPFactors = new float[2];
	public static float[] ZombieAtkFactors = new float[2];
	public static float BaseNinjaStarDmg;
	public static float NinjaStarIncrease;
	/// <summary>
	/// The SRPS fields default to 1 and the other tuning values to 0 until SetupGameParameters
	/// runs.
	/// </summary>
	public static int NinjaStarSRPS = 1;
	public static float BaseBowDmg;
	public static float BowIncrease;
	public static int BowSRPS = 1;
	public static float BaseCrossBowDmg;
	public static float CrossBowIncrease;
	public static int CrossBowSRPS = 1;
	public static float BaseGoldGain;
	public static float GoldIncreaseRate;
	public static float GemGainChance;
	public static int BaseGemGain;

	// Level layouts: LvS[(level-1)*3 + stage-1] holds the waves, each a list of enemy types
	// (1 Orc, 2 Burrower, 3 bomber, 4 flyer).
	public static float[] lvDelay = {3f, 3f, 2.8f, 2.8f, 2.6f, 2.6f, 2.4f, 2.4f, 2.2f, 2.2f, 2f, 2f, 1.8f};
	/// <summary>
	/// Both arrays hold 13 values, one for each level in LvS, and neither ever increases from one
	/// entry to the next.
	/// </summary>
	public static float[] lvInterval = {6f, 6f, 6f, 5.5f, 5.5f, 5f, 5f, 4.5f, 4.5f, 4f, 4f, 3.5f, 3.5f};
	/// <summary>
	/// Holds 39 entries, three stages for each of 13 levels. Level 3, stage 2 gives index (3-1)*3 +
	/// 2-1 = 7, which has three waves of 5, 6 and 7 enemies.
	/// </summary>
	public static int[][][] LvS = new int[][][] {
		// level 1
		new[] {new[] {1,1,1}},
		new[] {new[] {1,1,1}},
		new[] {new[] {1,1,1,1}},
		// level 2
		new[] {new[] {1,2,2,1}, new[] {1,1,2,1,1}},
		new[] {new[] {1,1,2,1}, new[] {1,1,1,2,2}},
		new[] {new[] {1,1,2,1,1}, new[] {1,2,1,1,1,1}},
		// level 3
		new[] {new[] {2,3,3,2,2}, new[] {2,3,2,2,2,1}},
		new[] {new[] {1,3,1,1,3}, new[] {2,3,2,2,3,2}, new[] {2,3,1,1,3,2,1}},
		new[] {new[] {2,1,2,2,1,3}, new[] {1,3,3,2,2,3,2}, new[] {3,2,3,2,1,1,2,2}},
		// level 4
		new[] {new[] {1,1,3,4,3,4}, new[] {3,1,4,3,2,1,4}, new[] {1,2,3,2,2,4,4,4}},
		new[] {new[] {1,2,4,4,3,2}, new[] {4,3,4,3,4,2,2}, new[] {1,2,2,2,2,1,4,2}},
		new[] {new[] {3,3,1,2,4,3,3}, new[] {2,1,4,4,4,4,4,1}, new[] {4,4,1,2,1,2,4,2,1}, new[] {3,1,1,1,2,1,3,1,1,2}},
		// level 5
		new[] {new[] {4,2,3,3,3,4,1}, new[] {1,4,4,4,4,3,1,2}, new[] {1,3,3,4,2,1,2,3,2}, new[] {1,3,1,3,3,2,3,2,3,2}},
		new[] {new[] {2,2,4,2,2,4,3}, new[] {1,1,3,4,3,2,3,4}, new[] {3,3,1,2,1,2,4,2,3}, new[] {2,4,1,4,3,1,1,4,2,4}},
		new[] {new[] {2,4,3,1,4,4,4,1}, new[] {2,2,2,1,2,4,2,4,3}, new[] {2,2,1,1,1,2,4,2,2,1}, new[] {3,2,3,2,3,3,4,2,1,3,4}},
		// level 6
		new[] {new[] {4,2,2,1,4,2,1,2}, new[] {2,2,4,1,1,3,4,1,1}, new[] {2,2,3,1,1,4,1,1,4,3}, new[] {2,3,4,4,2,3,2,4,2,4,1}, new[] {4,4,3,1,2,4,1,2,3,1,2,3}},
		new[] {new[] {2,3,2,4,2,1,4,4}, new[] {2,2,2,4,4,3,4,2,3}, new[] {3,1,3,1,3,4,4,1,4,3}, new[] {3,1,1,2,1,1,3,3,1,2,3}, new[] {2,4,3,4,2,4,3,1,3,1,2,4}},
		new[] {new[] {1,3,1,1,3,1,2,1}, new[] {3,1,4,1,3,4,3,2,1}, new[] {2,1,2,3,1,2,2,3,3,2}, new[] {3,4,2,3,3,1,3,1,1,1,2}, new[] {4,2,4,1,4,4,4,3,2,2,3,2}},
		// level 7
		new[] {new[] {2,4,3,1,2,1,1,3}, new[] {4,2,1,1,4,3,2,3,1}, new[] {4,2,2,3,4,1,3,3,3,3}, new[] {2,1,3,2,3,2,1,3,4,1,4}, new[] {3,2,2,1,1,3,1,2,4,1,4,1}},
		new[] {new[] {3,3,2,1,2,4,3,4}, new[] {2,3,2,1,4,2,1,2,1}, new[] {1,1,2,3,1,4,4,1,1,2}, new[] {4,3,1,4,1,1,1,4,3,1,3}, new[] {2,2,2,4,4,4,1,4,3,1,2,1}},
		new[] {new[] {2,3,3,3,2,1,4,1}, new[] {4,3,1,2,4,3,3,4,4}, new[] {4,1,2,3,1,4,1,3,4,1}, new[] {4,3,4,2,2,1,1,2,3,3,2}, new[] {3,1,3,2,4,4,4,1,2,1,4,4}},
		// level 8
		new[] {new[] {4,3,2,4,3,4,3,1}, new[] {3,1,3,3,4,1,2,1,3}, new[] {3,3,1,4,4,1,3,4,3,1}, new[] {3,1,1,3,2,2,3,4,3,2,3}, new[] {4,1,4,2,1,1,4,4,2,3,4,1}},
		new[] {new[] {2,2,4,4,3,3,3,3}, new[] {3,4,2,3,4,4,1,2,2}, new[] {1,2,4,2,4,3,4,4,2,2}, new[] {2,1,2,3,1,3,2,3,3,2,1}, new[] {4,4,4,2,4,3,3,1,4,3,3,2}},
		new[] {new[] {2,1,3,2,4,4,4,4}, new[] {3,1,2,1,4,4,4,1,1}, new[] {4,4,4,2,1,2,2,2,1,4}, new[] {1,1,1,2,2,1,3,2,3,4,1}, new[] {1,1,3,2,4,3,2,1,1,3,4,3}},
		// level 9
		new[] {new[] {3,2,4,2,2,1,4,3}, new[] {1,1,2,4,4,1,3,2,4}, new[] {3,2,4,1,3,4,3,4,2,1}, new[] {3,1,2,4,2,3,2,2,4,2,3}, new[] {3,1,4,2,2,4,4,1,2,4,1,2}},
		new[] {new[] {1,2,4,1,1,2,4,4}, new[] {3,1,1,2,3,2,2,4,1}, new[] {3,4,3,3,4,2,1,1,1,3}, new[] {1,3,4,1,2,4,3,3,4,1,1}, new[] {4,2,3,4,2,3,3,4,1,4,2,4}},
		new[] {new[] {1,4,1,4,1,1,3,2}, new[] {1,3,3,3,3,1,3,3,3}, new[] {3,1,1,1,2,1,4,4,4,3}, new[] {4,4,2,4,2,1,3,2,2,3,3}, new[] {4,3,1,2,4,2,2,4,1,1,4,3}},
		// level 10
		new[] {new[] {2,4,1,1,3,1,2,1}, new[] {4,4,4,2,2,2,4,4,2}, new[] {1,3,3,3,3,3,3,3,2,4}, new[] {2,2,2,2,2,3,2,3,1,4,3}, new[] {2,2,1,4,1,1,1,4,2,4,3,1}},
		new[] {new[] {3,2,1,1,2,2,1,3}, new[] {2,4,3,1,1,3,2,1,3}, new[] {3,2,1,2,3,1,2,1,3,4}, new[] {3,2,3,1,2,1,4,4,1,4,1}, new[] {4,2,1,2,4,3,4,3,3,4,1,3}},
		new[] {new[] {3,4,4,1,3,2,4,4}, new[] {2,1,4,2,4,1,1,4,3}, new[] {4,2,2,1,1,2,4,1,3,2}, new[] {2,3,3,2,2,1,1,4,4,2,3}, new[] {2,1,4,3,1,4,1,2,2,4,2,4}},
		// level 11
		new[] {new[] {2,2,1,4,2,4,3,1}, new[] {2,2,2,1,1,3,1,4,4}, new[] {3,4,3,2,4,4,3,4,4,2}, new[] {1,1,4,4,2,4,4,2,4,4,1}, new[] {1,2,3,4,3,1,4,1,1,2,1,3}},
		new[] {new[] {1,1,4,2,1,1,1,2}, new[] {2,4,3,2,2,1,3,3,2}, new[] {3,3,4,2,3,4,2,3,2,3}, new[] {3,1,2,2,4,2,3,3,4,2,3}, new[] {1,1,3,4,1,3,4,3,3,4,3,2}},
		new[] {new[] {3,3,1,4,2,2,1,3}, new[] {3,3,3,1,1,2,2,3,4}, new[] {4,3,1,2,4,2,1,1,1,1}, new[] {3,3,1,3,2,4,3,2,2,3,4}, new[] {2,2,1,2,2,4,1,1,2,3,4,3}},
		// level 12
		new[] {new[] {1,1,3,4,4,2,2,1}, new[] {1,1,1,4,2,2,2,1,1}, new[] {1,2,2,4,2,4,2,3,1,3}, new[] {1,4,1,4,4,4,1,4,2,2,1}, new[] {3,2,1,1,3,3,1,3,4,3,3,2}},
		new[] {new[] {1,1,2,3,2,2,2,3}, new[] {2,4,3,2,4,4,4,1,1}, new[] {4,2,3,2,4,1,2,2,1,1}, new[] {1,1,2,3,2,1,1,1,2,1,1}, new[] {1,1,3,2,1,4,1,2,2,2,1,1}},
		new[] {new[] {1,1,3,4,1,2,1,2}, new[] {3,3,3,4,3,1,3,3,3}, new[] {1,3,3,4,3,1,4,1,4,1}, new[] {3,4,1,2,1,3,2,4,1,2,3}, new[] {1,1,3,4,1,4,2,4,3,3,2,3}},
		// level 13
		new[] {new[] {2,2,4,2,1,1,4,1}, new[] {3,3,1,4,4,1,4,1,3}, new[] {2,3,3,4,2,4,2,4,2,1}, new[] {3,3,2,4,3,2,4,4,3,2,2}, new[] {3,4,2,2,3,3,2,2,2,3,3,2}},
		new[] {new[] {2,3,2,3,1,2,1,2}, new[] {4,2,2,3,3,4,3,2,1}, new[] {1,3,2,4,4,1,1,4,4,2}, new[] {3,4,1,2,3,4,1,2,4,4,2}, new[] {2,2,1,4,4,3,3,1,4,2,4,2}},
		new[] {new[] {3,4,4,4,1,4,2,3}, new[] {1,4,4,1,1,3,2,2,2}, new[] {3,1,4,2,4,1,3,3,4,4}, new[] {2,2,4,1,3,1,3,3,4,4,1}, new[] {1,1,4,4,3,3,1,2,3,4,2,4}}
	};

	/// <summary>
	/// Reads every key through the indexer of ParseHandler.settingObj, so all these keys must be
	/// present when it runs.
	/// </summary>
	public static void SetupGameParameters()
	{
		Fill(TowerHPs, 0, "TowerHPs");
		Fill(ArmorHPs, 1, "ArmorHPs");
		Fill(HelmetHPs, 1, "HelmetHPs");
		Fill(ZombieHPs, 0, "ZombieHPs");
		Fill(ZombieAtks, 0, "ZombieAtks");
		Fill(ZombieHPFactors, 0, "ZombieHPFactors");
		Fill(ZombieAtkFactors, 0, "ZombieAtkFactors");
		BaseNinjaStarDmg = Setting("BaseNinjaStarDmg");
		NinjaStarIncrease = Setting("NinjaStarIncrease");
		// The cast truncates, so a setting of 2.9 becomes 2.
		NinjaStarSRPS = (int)Setting("NinjaStarSRPS");
		BaseBowDmg = Setting("BaseBowDmg");
		BowIncrease = Setting("BowIncrease");
		BowSRPS = (int)Setting("BowSRPS");
		BaseCrossBowDmg = Setting("BaseCrossBowDmg");
		CrossBowIncrease = Setting("CrossBowIncrease");
		CrossBowSRPS = (int)Setting("CrossBowSRPS");
		BaseGoldGain = Setting("BaseGoldGain");
		GoldIncreaseRate = Setting("GoldIncreaseRate");
		GemGainChance = Setting("GemGainChance");
		BaseGemGain = (int)Setting("BaseGemGain");
	}

	/// <summary>
	/// Convert.ToSingle accepts any numeric type and numeric text, so the row may store a value as
	/// an integer, a double or a string.
	/// </summary>
	static float Setting(string key)
	{
		return Convert.ToSingle(ParseHandler.settingObj[key]);
	}

	/// <summary>
	/// The setting must be a list. Each item is converted to T and written at index i + offset,
	/// stopping at whichever ends first. A 7-item list into ArmorHPs (length 6, offset 1) fills
	/// indices 1 to 5 and drops the last two items, while a shorter list leaves the remaining
	/// entries as they were.
	/// </summary>
	static void Fill<T>(T[] target, int offset, string key)
	{
		IList values = (IList)ParseHandler.settingObj[key];
		for (int i = 0; i < values.Count && i + offset < target.Length; i++) {
			target[i + offset] = (T)Convert.ChangeType(values[i], typeof(T));
		}
	}

	/// <summary>
	/// Clears only the five sign-in and loading flags. The network, difficulty-unlock and download
	/// flags keep their values.
	/// </summary>
	public static void ResetFlags()
	{
		isFacebookLoggedin = false;
		isFriendListRetrieved = false;
		isGameServerInitialized = false;
		isNotificationInitialized = false;
		isParseInfoRetrieved = false;
	}

	// Exp from the match record: a win gives 5, a loss takes 2.
	public static int CalcuScore(int win, int lose)
	{
		// The result is floored at 0, so 1 win and 4 losses gives 5 - 8 = -3, returned as 0.
		return Mathf.Max(0, win * 5 - lose * 2);
	}

	public static void PreloadCombo(GameObject comboBase)
	{
		// A null prefab is skipped. Otherwise the pool gets one inactive copy ready for its next
		// Instantiate.
		if (comboBase != null) {
			ObjectPoolController.Preload(comboBase);
		}
	}

	// A hit extends the combo, a miss ends it; reaching 2, 3, 4, 5 hits and each hit beyond
	// counts once.
	public static void SetComboHitCountHit(bool hit)
	{
		if (!hit) {
			comboCount = 0;
			return;
		}
		comboCount++;
		// Seven hits in a row add one each to number2in1 through number5in1 and two to numberRin1,
		// and the first hit counts nowhere.
		switch (comboCount) {
		case 1: break;
		case 2: number2in1++; break;
		case 3: number3in1++; break;
		case 4: number4in1++; break;
		case 5: number5in1++; break;
		default: numberRin1++; break;
		}
	}

	// Called on every kill: kills less than a second apart add up to a mass kill.
	public static int GetMassKillCount()
	{
		// The gap is measured from the previous kill, not the first. Kills at 3.0, 3.5 and 4.8
		// return 1, 2 and 1, because 4.8 - 3.5 = 1.3.
		massKillCount = (Time.time - lastKillTime < 1f) ? massKillCount + 1 : 1;
		lastKillTime = Time.time;
		return massKillCount;
	}

	public static void ResetKillStatistic()
	{
		comboCount = 0;
		massKillCount = 0;
		// Restoring -10 makes the next kill count as 1, exactly as at startup.
		lastKillTime = -10f;
		number2in1 = 0;
		number3in1 = 0;
		number4in1 = 0;
		number5in1 = 0;
		numberRin1 = 0;
	}

	public static void ResetGameValue()
	{
		// Resets the team and the opponent's wall only. TowerHealth1, the level and the stage keep
		// their values.
		team = Team.Player1;
		TowerHealth2 = 200;
	}

	// The opponent's wall gets its real value when the opponent's info arrives.
	public static void ResetGameValueForMultiplay()
	{
		// TowerHPs[0] stays 0 until SetupGameParameters has filled it.
		TowerHealth2 = TowerHPs[0];
		otherPlayerName = string.Empty;
		isNetworkGameStarted = false;
	}
}
