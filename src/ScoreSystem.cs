/*
 * Tracks the multiplayer score in static counters fed by AddSP, AddAP, AddBP and SubLSP. It shows
 * that score against the opponent's as labels, a ratio bar and a 90-second countdown. Every two
 * seconds it pushes its own total through NetworkHandler, and OnUpdateOtherScore receives the
 * opponent's. When time runs out in network mode, it records the result once and shows the
 * win-or-lose panel. In single mode the object disables itself.
 */
using UnityEngine;
using System.Collections;

public class ScoreSystem : MonoBehaviour {



	public static float timer;
	public static bool isEnd;
	/// <summary>
	/// Shared by all callers; GamePlaySystem.Start clears them through ResetPowers.
	/// </summary>
	static int sp =0, ap =0, bp =0, lsp = 0, otherScore = 0;
	public UILabel myScoreLabel;
	public UILabel otherScoreLabel;
	public UILabel myNameLabel;
	public UILabel otherNameLabel;
	public UISlider scoreBar;
	public UILabel timerLabel;
	public WinOrLose winOrLose;
	NetworkHandler netHandler;

	// Use this for initialization
	void Start () 
	{
		if (GlobalVaribles.isNetworkMode) 
		{
			myNameLabel.text = ParseHandler.GetUserName();
			otherNameLabel.text = GlobalVaribles.otherPlayerName;
			netHandler = GameObject.FindGameObjectWithTag("NetworkHandler").GetComponent<NetworkHandler>();
			
			if(netHandler)
			{
				StartCoroutine(UpdateMyScoreViaNetwork());
			}

		} 
		else 
		{
			myNameLabel.gameObject.SetActive(false);
			otherNameLabel.gameObject.SetActive(false);
			myScoreLabel.gameObject.SetActive(false);
			otherScoreLabel.gameObject.SetActive(false);
			scoreBar.gameObject.SetActive(false);
			gameObject.SetActive(false);
			
			
		}

		

		timer = 90;

	}
	
	// Update is called once per frame
	void Update () 
	{
		int total = GetTotalScore ();
		myScoreLabel.text = total.ToString();

		// Avoids dividing by zero; with both scores at 0 the bar sits in the middle.
		if (total + otherScore > 0) 
		{
			scoreBar.value = (float)total/(total + otherScore);	
		} 
		else 
		{
			scoreBar.value = 0.5f;
		}

		timer -= Time.deltaTime;		

		if (timer <= 0 && !isEnd && GlobalVaribles.isNetworkMode) 
		{
			timer = 0;
			Debug.Log("Time's up!");
			
			// A tie counts as a loss, and only a win is written through ParseHandler.
			if (GetTotalScore () > otherScore) 
			{
				ParseHandler.AddTotalWin ();
				ParseHandler.SubTotalLose ();
				winOrLose.isWin = true;
				winOrLose.gameObject.SetActive (true);
			} 
			else 
			{
				winOrLose.isWin = false;
				winOrLose.gameObject.SetActive (true);
			}

			isEnd = true;
		}

		if(timer <=0)
		{
			timer = 0;
		}
		
		// Example: 75.4 seconds left shows 01:15.
		timerLabel.text = ((int)(timer/60)).ToString("D2") + ":" + ((int)(timer)%60).ToString("D2");
	}

	public void OnUpdateOtherScore(int s)
	{
		otherScore = s;
		otherScoreLabel.text = s.ToString();
	}

	public static void AddSP(int p)
	{
		// A value above the per-call cap is dropped entirely, not clamped; the other Add methods
		// and SubLSP work the same way.
		if (p <= 20) {
			sp += p;
			lsp += p;
		}
	}
	
	public static void AddAP(int p)
	{
		if (p <= 200) 
		{
			ap += p;
		}
	}
	
	public static void AddBP(int p)
	{
		if (p <= 5) 
		{
			bp += p;
		}
	}

	public static void SubLSP(int p)
	{
		if (p <= 10) 
		{
			lsp -= p;
		}
	}
	
	public static int GetTotalScore()
	{
		// Each lsp point adds 10 percent. Example: sp 20, ap 100, bp 5 and lsp 15 give 125*25/10 =
		// 312 with integer division.
		return (sp+bp+ap)*(lsp+10)/10;
	}

	public static void ResetPowers()
	{
		sp =0;
		ap =0;
		bp =0;
		lsp = 0;
		otherScore = 0;
		isEnd = false;
	}
	
	IEnumerator UpdateMyScoreViaNetwork ()
	{
		while(true)
		{
			yield return new WaitForSeconds(2);
			otherNameLabel.text = GlobalVaribles.otherPlayerName;
			netHandler.PushPlayerScore(GetTotalScore());
		}

	}
}
