/*
 * Enables or disables stage icons on the level-select screen from saved progress, and shows a
 * one-time popup when a new difficulty has just been unlocked.
 */
using UnityEngine;

public class LevelSystem : MonoBehaviour {

	public UIButton[] iconList;


	// Use this for initialization
	void Start () 
	{
		SetupDifficulty ();
		SetupIcons ();
	}

	public void SetupIcons()
	{
		// On a difficulty below the one reached, every icon is enabled. Otherwise icons from index
		// (level-1)*3+stage onward are disabled; for example, level 2 stage 1 keeps icons 0 to 3
		// enabled.
		if (GlobalVaribles.difficulty < ParseHandler.GetDifficulty ()) 
		{
			for (int i = 0; i < iconList.Length; i++) 
			{
				iconList [i].isEnabled = true;
			}
			return;

		}

		int gameLevel = ParseHandler.GetGameLevel ();	
		int gameStage = ParseHandler.GetGameStage ();
		
		GlobalVaribles.stage2Play = gameStage;
		GlobalVaribles.level2Play = gameLevel;
		
		int availableStage = (gameLevel - 1) * 3 + gameStage;
		
		for (int i = availableStage; i < iconList.Length; i++) 
		{
			iconList[i].isEnabled = false;
			Debug.Log("disable "+i);
		}

		
	}

	void SetupDifficulty()
	{
		if (GlobalVaribles.isNewDifficultyUnlocked) 
		{
			// The flag is cleared first, so the popup shows only once per unlock.
			GlobalVaribles.isNewDifficultyUnlocked = false;

			if(ParseHandler.GetDifficulty() == 2)
			{
				UIPopup.ShowPopup("Medium mode unlocked!");
			}
			else if(ParseHandler.GetDifficulty() == 3)
			{
				UIPopup.ShowPopup("Hard mode unlocked!");
			}

		}
	}


}
