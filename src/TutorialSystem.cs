/*
 * Runs the tutorial as waves driven by Update: three enemies at start, three more once enemyList
 * empties, then twenty, then the win panel when it empties again. After each of the first two
 * waves, eight seconds pass and then every enemy under enemyList is paused. The stage field
 * records which wave comes next.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialSystem : MonoBehaviour 
{
	#region Members

	public enum TutorialState 
	{
		Idle,
		Running,
		Paused,
		Finished,
	}

	public GameObject[] enemyPrefabs;
	public Transform enemyList;
	public WinOrLose winOrLose;
	public UILabel levelLabel;
	public UILabel stageStartLabel;
	int stage;
	private TutorialState state = TutorialState.Idle;
	/// <summary>
	/// -10 means no pause is pending; the pause fires only in the window between -5 and 0.
	/// </summary>
	private float pauseCountDown = -10;

	#endregion


	#region Main

	void Start () 
	{	
		SetStageAndLevel ();
		TutorialStart ();
	}

	void SetStageAndLevel()
	{
		string txt = "Tutorial";
		levelLabel.text = txt;
		StartCoroutine (PlayStageStartAnimation ());
		
	}
	
	IEnumerator PlayStageStartAnimation ()
	{
		yield return new WaitForSeconds (2.0f);
		string txt = "Tutorial";
		stageStartLabel.text = txt;
		stageStartLabel.gameObject.SetActive (true);
	}

	// Update is called once per frame
	void Update () 
	{
		if (state == TutorialState.Running || state == TutorialState.Paused) 
		{
			if(pauseCountDown > 0)
			{
				pauseCountDown -= Time.deltaTime;
			}
			
			// Fires once after the countdown drops from a positive value, then jumps to -10,
			// outside the window.
			if(pauseCountDown <= 0  && pauseCountDown > -5)
			{
				pauseCountDown = -10;
				state = TutorialState.Paused;
				PauseAllEnemies();
			}
			
			// A wave is over once enemyList has no children left.
			if(enemyList.childCount == 0 ) 
			{
				switch(stage)
				{
				case 1:
				{
					Spawn(0,3);			
					stage = 2;
					pauseCountDown = 8.0f;
				}
				break;
				case 2:
				{
					Spawn(0,20);
					stage = 3;
				}
				break;
				case 3:
				{
					winOrLose.gameObject.SetActive(true);
					winOrLose.isWin = true;
				}
				break;
				}
			}
		}
	}
	#endregion
	
	#region Function
	
	void PauseAllEnemies()
	{
		Debug.Log ("PauseAllEnemies");
		foreach (Transform child in enemyList) 
		{
			EnemyTutorial e = child.gameObject.GetComponent<EnemyTutorial>();		
			e.isPaused = true;
		}
		
	}
	
	void ResumeAllEnemies()
	{
		Debug.Log ("ResumeAllEnemies");
		foreach (Transform child in enemyList) 
		{
			EnemyTutorial e = child.gameObject.GetComponent<EnemyTutorial>();		
			e.isPaused = false;
		}
		
	}
	
	void TutorialStart()
	{		
		Spawn(0,3);
		state = TutorialState.Running;
		stage = 1;
		
		pauseCountDown = 8.0f;
	}
	
	protected void Spawn(int i, int count)
	{
		if (i >= enemyPrefabs.Length) 
		{
			Debug.LogWarning ("Spawn index out of range!");
			return;
		}


		int flip = 1;
		for(int j = 0; j < count; j ++)
		{	
			int row = Random.Range(-8, 2);
			
			if(i == 1)
			{
				row = -3;
			}

			// stage is still 0 during the opening spawn from TutorialStart, so the first wave gets
			// random rows from -8 to 1. Only the wave spawned while stage is 1 uses row -3.
			if(stage == 1)
			{
				row = -3;
			}
			
			float targetWall = (GlobalVaribles.isNetworkMode) ? 0 : -7;


			// Each enemy is one unit further out. Off network, targetWall -7 gives x = 8, 9 and 10
			// for a wave of three, and row -3 gives z = -5.
			GameObject enemy = (GameObject)Instantiate(enemyPrefabs[i], new Vector3(flip*(15+j+targetWall), -3.730396f - 0.5f * row, -8 - 1 * row), Quaternion.identity);
			enemy.transform.parent = enemyList;
			EnemyBase eb = enemy.GetComponent<EnemyBase>();
			eb.team = Team.Wild;			
			// Skill cooldowns are staggered by two seconds: 2, 4 and 6 for a wave of three.
			eb.skillCoolDown = 2.0f*(j+1);
			eb.id = Random.Range(0, 2).ToString();

		}
		
	}
	#endregion
}
