/*
 * Runs a gameplay scene. Start resets the shared kill, game and score state, picks background art
 * and music by mode and level, and shows the stage title. The running score is held only as an
 * AES-encrypted string, which AddScore decrypts and re-encrypts on every call. On a win, ShowWin
 * saves the next level and stage, or a new difficulty, through ParseHandler before it shows the
 * win screen. The button handlers then load the game scene or the world map.
 */
using UnityEngine;
using System.Collections;
using Parse;
using System.Collections.Generic;

public class GamePlaySystem : MonoBehaviour {

	/// <summary>
	/// Shared static state; Start sets PLAYING and ShowWin sets WIN.
	/// </summary>
	public static GamePlayStatis currentStatus;
	/// <summary>
	/// Assigned in Start, so GetStageScore reads the most recently started instance.
	/// </summary>
	public static GamePlaySystem instance;

	public GameObject winScreen;
	public UILabel scoreLabel;
	/// <summary>
	/// The score as an AES-encrypted decimal string; AddScore and GetScore decrypt it on each call.
	/// </summary>
	public static string encryptedScore;
	public SpriteRenderer background,singleModeBG;
	public SpriteRenderer ground,singleModeGround;
	public UILabel levelLabel;
	public UILabel stageStartLabel;
	public GameObject ComboBase;
	private ParseHandler parse;

	public enum GamePlayStatis
	{
		PLAYING,
		WIN,
		LOSE,
		NONE
	}


	// Use this for initialization
	void Start () 
	{
		currentStatus = GamePlayStatis.PLAYING;
		encryptedScore = AES.encryptStringAES ("0");
		// Throws if no object named Parse exists or if that object has no ParseHandler.
		parse = GameObject.Find ("Parse").GetComponent<ParseHandler>();
		GlobalVaribles.PreloadCombo (ComboBase);
		GlobalVaribles.ResetKillStatistic ();
		if (!GlobalVaribles.isNetworkMode) 
		{
			GlobalVaribles.ResetGameValue ();
		} 
		else 
		{
			GlobalVaribles.ResetGameValueForMultiplay();		
		}

		ScoreSystem.ResetPowers ();
		SetBackground ();
		SetMusic ();
		// Set after the resets above, so GetStageScore cannot be used until Start has run.
		instance = this;
		SetStageAndLevel ();
	}

	void SetStageAndLevel()
	{
		if (GlobalVaribles.isNetworkMode) 
		{
			levelLabel.gameObject.SetActive(false);
			return;

		} 
		else 
		{
			string txt = "STAGE " + GlobalVaribles.level2Play + " - " + GlobalVaribles.stage2Play;
			levelLabel.text = txt;

			StartCoroutine(PlayStageStartAnimation());
		}
		
	}

	IEnumerator PlayStageStartAnimation()
	{
		yield return new WaitForSeconds(2.0f);
		string txt = "STAGE\n" + GlobalVaribles.level2Play + " - " + GlobalVaribles.stage2Play;
		stageStartLabel.text = txt;
		stageStartLabel.gameObject.SetActive (true);
	}

	void SetMusic()
	{
		int stage = 1;
		if(!GlobalVaribles.isNetworkMode)
		{
			stage = GlobalVaribles.stage2Play;
		}
		else
		{
			// The integer Random.Range excludes its upper bound, so multiplayer picks stage 2 or
			// 3, giving GP1 or GP2 with equal odds.
			stage = Random.Range(2,4);
		}
		
		if(stage == 3)
		{
			AudioController.PlayMusic ("GP2");
		}
		else
		{
			AudioController.PlayMusic ("GP1");
		}

		int sfx = PlayerPrefs.GetInt ("SFX");
		int music = PlayerPrefs.GetInt ("MUSIC");

		// GetInt returns 0 for a missing key, so HasKey tells a saved off setting apart from no
		// setting. Off lowers the category to 0.01 rather than muting it.
		if (sfx == 0 && PlayerPrefs.HasKey("SFX")) {
			AudioController.SetCategoryVolume("SFX", 0.01f);
			AudioController.SetCategoryVolume("Zombie", 0.01f);
			
		}

		if (music == 0 && PlayerPrefs.HasKey("MUSIC")) {
			AudioController.SetCategoryVolume("Music", 0.01f);
			
		}

	}

	// Update is called once per frame
	void Update () 
	{

	}

	void SetBackground()
	{		
		int l = 1;
		string path = string.Empty;
		if (!GlobalVaribles.isNetworkMode)
		{
			l = GlobalVaribles.level2Play;
			
		} 
		else 
		{
			l = 1;
		}
		
		// Multiplayer always uses level 1 art, and unknown levels fall back to Jungle.
		switch(l)
		{
		case 1: path = "Jungle-2";break;
		case 2: path = "Aquarium-2";break;
		case 3: path = "Savanah-2";break;
		case 4: path = "Gate-2";break;
		default: path = "Jungle-2";break;
		}
		
		// Single mode hides the shared renderers and fills the single-mode ones; multiplayer does
		// the reverse. Example: level 3 loads Savanah3 and Savanah-2_ground.
		if (!GlobalVaribles.isNetworkMode) 
		{
			string sp = string.Empty;
			
			switch(l)
			{
			case 1: sp = "Jungle3";break;
			case 2: sp = "Aquarium3";break;
			case 3: sp = "Savanah3";break;
			case 4: sp = "Gate3";break;
			default: sp = "Jungle3";break;
			}
			
			background.enabled = false;
			singleModeBG.sprite = (Sprite)Resources.Load("UI/WorkingFiles/BG/" + sp, typeof(Sprite));
			
			
			ground.enabled = false;
			singleModeGround.sprite = (Sprite)Resources.Load("UI/WorkingFiles/BG/" + path+"_ground", typeof(Sprite));
		}
		else 
		{
			singleModeBG.enabled = false;
			singleModeGround.enabled = false;
			background.sprite = (Sprite)Resources.Load("UI/WorkingFiles/BG/" + path, typeof(Sprite));
			ground.sprite = (Sprite)Resources.Load("UI/WorkingFiles/BG/" + path+"_ground", typeof(Sprite));
			ground.gameObject.SetActive(true);
		}
		
		
	}

	public void AddScore(string encrypted)
	{
		// Example: a stored 120 plus a delta of 30 gives 150, which is re-encrypted and shown as
		// 150.
		int currentScore = int.Parse(AES.decryptStringAES (encryptedScore));
		int deltaScore = int.Parse(AES.decryptStringAES (encrypted));
		int newScore = currentScore + deltaScore;
		encryptedScore = AES.encryptStringAES ("" + newScore);
		scoreLabel.text = (currentScore + deltaScore).ToString ("D1");
		currentScore = 0;
		deltaScore = 0;
		
	}

	public int GetScore()
	{
		return 	int.Parse(AES.decryptStringAES (encryptedScore ));
	}

	public static int GetStageScore()
	{
		return instance.GetScore ();
	}

	void ConvertScore2CashAndSend()
	{
		// Reads the score from the label text rather than from encryptedScore; dividing by 1
		// leaves the value unchanged.
		int score = int.Parse(scoreLabel.text);
		int amountExchanged = score / 1;

		// A Unity object converts to false when it was never found or has been destroyed.
		if (parse) 
		{
			ParseHandler.AddCash(AES.encryptStringAES (""+amountExchanged), OnSendInfoSuccess);
		}

	}

	public void OnSendInfoSuccess(string msg)
	{
		Debug.Log ("OnSendInfoSuccess");
	}

	public bool UnlockNewDifficultyIfNeed()
	{
		// Three stages per level, so level 4 stage 3 gives (4-1)*3+3 = 12. The unlock happens only
		// on that stage, and only when the difficulty being played equals the one ParseHandler
		// reports.
		int currentStageValue = (GlobalVaribles.level2Play - 1) * 3 + GlobalVaribles.stage2Play;
		int gameDifficulty = ParseHandler.GetDifficulty();

		if (currentStageValue == 12 && gameDifficulty == GlobalVaribles.difficulty) 
		{
			ParseHandler.UnlockNewDifficulty ();
			return true;
		}

		return false;
	}
	
	public IEnumerator ShowWin () 
	{
		// Example: clearing level 2 stage 3 saves level 3 stage 1, while clearing level 2 stage 1
		// saves level 2 stage 2.
		if (UnlockNewDifficultyIfNeed ()) 
		{
			ParseHandler.ResetLevelAndStage (null);
			GlobalVaribles.isNewDifficultyUnlocked = true;
		}
		else if (GlobalVaribles.stage2Play + 1 > 3) 
		{
			ParseHandler.UpdateLevelAndStage (GlobalVaribles.level2Play + 1, 1, null);
		} 
		else 
		{
			ParseHandler.UpdateLevelAndStage (GlobalVaribles.level2Play, GlobalVaribles.stage2Play + 1, null);
		}

		// The status becomes WIN only after the one-second delay, together with the win screen.
		yield return new WaitForSeconds (1);
		winScreen.SetActive (true);
		
		currentStatus = GamePlayStatis.WIN;
	}
	

	public void OnNextClicked ()
	{
		// Time.timeScale persists across scene loads, so it is restored to 1 before loading.
		Time.timeScale = 1;
		GlobalVaribles.stage2Play++;
		GlobalVaribles.isNetworkMode = false;
		// Example: after stage 3 the increment gives 4, so the world map loads instead of another
		// stage.
		if (GlobalVaribles.stage2Play <= 3) 
		{
			Application.LoadLevel ("GameScene2");

		} 
		else 
		{
			Application.LoadLevel ("WorldMap");
		}

	}

	public void OnRestartClicked ()
	{
		Time.timeScale = 1;
		GlobalVaribles.isNetworkMode = false;
		Application.LoadLevel ("GameScene2");
	}
	

}
