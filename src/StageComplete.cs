/*
 * On the stage-complete screen, shows combo counts and the final score and awards cash plus a
 * chance at gems through ParseHandler. It then freezes the game 1.5 seconds later by setting
 * timeScale to 0.
 */
using UnityEngine;
using System.Collections;

public class StageComplete : MonoBehaviour 
{
	public UILabel number2in1;
	public UILabel number3in1;
	public UILabel number4in1;
	public UILabel number5in1;
	public UILabel numberRin1;
	public UILabel gainGem;
	public UILabel gainCash;
	public UILabel scoreLabel;
	public GameObject[] bars;
	
	// Use this for initialization
	void Start () 
	{
		hideBars ();
		SetStatistic ();
		StartCoroutine (FreezeGame ());

	}

	IEnumerator FreezeGame()
	{
		yield return new WaitForSeconds (1.5f);
		// Time.timeScale stays at 0 until another script restores it.
		Time.timeScale = 0;
	}
	

	
	// Update is called once per frame
	void Update () 
	{

	}

	void hideBars()
	{
		foreach (GameObject g in bars) 
		{
			g.SetActive(false);
		}
	}
	
	void SetStatistic()
	{
		number2in1.text = "X" + GlobalVaribles.number2in1;
		number3in1.text = "X" + GlobalVaribles.number3in1;
		number4in1.text = "X" + GlobalVaribles.number4in1;
		number5in1.text = "X" + GlobalVaribles.number5in1;
		numberRin1.text = "X" + GlobalVaribles.numberRin1;
		int baseScore = GamePlaySystem.GetStageScore();
		
		int finalScore = CalculateScore (baseScore);
		string fmtScore = finalScore.ToString("#,##0");
		scoreLabel.text = "Score : " + fmtScore;
		
		// Example: BaseGoldGain 10, difficulty 2, score 1000 and rate 0.01 give 10 + 20 = 30 cash.
		int cashGet = (int)((int)GlobalVaribles.BaseGoldGain + GlobalVaribles.difficulty * finalScore * GlobalVaribles.GoldIncreaseRate);
		gainCash.text = cashGet.ToString ();
		ParseHandler.AddCash (AES.encryptStringAES (cashGet.ToString ()), null);
		
		float chance = Random.Range (0f, 1f);
		
		Debug.Log (chance);

		// The float Random.Range includes both ends, so a chance value of 1 always pays out.
		if (chance <= GlobalVaribles.GemGainChance) 
		{
			// Gems grow exponentially with difficulty; for example, base 2 on difficulty 3 gives
			// 8.
			int gemGet = (int)Mathf.Pow(GlobalVaribles.BaseGemGain, GlobalVaribles.difficulty);
			gainGem.text = gemGet.ToString ();
			ParseHandler.AddGold (AES.encryptStringAES (gemGet.ToString ()), null);
		}
	}
	
	
	int CalculateScore(int baseScore)
	{
		Debug.Log ("BaseScore: " + baseScore);
		// Each combo tier doubles the weight of the tier before it. Example: base 1000 with two
		// 3-in-1 combos and one R-in-1 gives a multiplier of 0.2 and a score of 1200.
		float multiplier = (GlobalVaribles.number2in1 * 0.01f +
		                    GlobalVaribles.number3in1 * 0.02f +
		                    GlobalVaribles.number4in1 * 0.04f +
		                    GlobalVaribles.number5in1 * 0.08f +
		                    GlobalVaribles.numberRin1 * 0.16f);
		
		return (int)(baseScore * (1f + multiplier));
		
	}


}
