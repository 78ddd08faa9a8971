/*
 * Static tables of experience thresholds, rank title keys and error messages shown to the player.
 */
using UnityEngine;

public class LevelAndRank {
	public static int[] EXP_TO_LEVEL_UP = {100, 300, 600, 1000};
	public static string[] RANK_TITLE = {"RANK0", "RANK1", "RANK2", "RANK3", "RANK4"};
}

public class ErrorMSG {
	public static string PLEASE_SELECT_CHAR = "Please choose your character before continue.";
	public static string PLEASE_SELECT_WEAPON = "Please choose your weapon before continue.";
	public static string CASH_NOT_ENOUGH = "Sorry, not enough gold.";
	public static string GEM_NOT_ENOUGH = "Sorry, not enough gem.";
}
