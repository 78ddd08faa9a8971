/*
 * Feeds enemies into enemyList and declares a win. Offline, Start loads the level's wave table and
 * a coroutine spawns one unit per entry, pausing delay before each and interval after each wave.
 * Update sets WIN once spawning has finished and enemyList has no children. In network mode, units
 * arrive through SpawnViaNetwork and deaths through EnemyDieViaNetwork.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemySpawner : MonoBehaviour {
	public GameObject[] enemyPrefabs;
	public Transform enemyList;
	public float m_Interval;
	
	public Team team;
	public GameObject spwanBtns;
	public GamePlaySystem gamePlaySystem;
	
	protected NetworkHandler netHandler;
	
	protected int[][] enemySpawnOrder;
	protected float delay;
	protected float interval;

	protected bool isSpawnFinished;
	
	private void Start () 
	{		
		
		if(GlobalVaribles.isNetworkMode)
		{
			netHandler = GameObject.FindGameObjectWithTag("NetworkHandler").GetComponent<NetworkHandler>();
		}
		else
		{	
			getSpawnOrder();
			spwanBtns.SetActive(false);
			StartCoroutine(StartAutoSpawnMode());
		}
		
		// Every spawner ends as Wild after Start, in either mode.
		team = Team.Wild;
	}
	
	protected virtual void getSpawnOrder()
	{
		int level = GlobalVaribles.level2Play;
		int stage = GlobalVaribles.stage2Play;
		// A level outside 1 to 13 falls back to level 1, stage 1.
		if(level <= 0 || level > 13){ level = 1; stage = 1;} 
		// There are three stages per level. Example: level 2, stage 3 uses entry 5.
		enemySpawnOrder = GlobalVaribles.LvS[(level - 1) * 3 + stage - 1];
		delay = GlobalVaribles.lvDelay[level - 1];
		interval = GlobalVaribles.lvInterval[level - 1];
	}
	
	private void Update () 
	{
		if(GlobalVaribles.isNetworkMode)
		{
			if(!GlobalVaribles.isNetworkGameStarted) 
			{
				return;
			}
		}
		
		if(GamePlaySystem.currentStatus == GamePlaySystem.GamePlayStatis.WIN)
		{
			return;
		}
		
		if(GamePlaySystem.currentStatus == GamePlaySystem.GamePlayStatis.LOSE)
		{
			return;
		}
		
		// Only an empty enemyList after the last wave counts as a win, so living units delay it.
		if(isSpawnFinished && enemyList.childCount <= 0)
		{
			GamePlaySystem.currentStatus = GamePlaySystem.GamePlayStatis.WIN;
			StartCoroutine(gamePlaySystem.ShowWin());
		}
	}

	/// <summary>
	/// Prefab slots 0 to 3 add 2, 3, 8 and 9 SP per unit.
	/// </summary>
	public void SpawnOne(int count)
	{
		Spawn(0, count);
		ScoreSystem.AddSP(2 * count);
	}

	public void SpawnTwo(int count)
	{
		Spawn(1, count);
		ScoreSystem.AddSP(3 * count);
	}
	
	public void SpawnThree(int count)
	{
		Spawn(2, count);
		ScoreSystem.AddSP(8 * count);
	}
	
	public void SpawnFour(int count)
	{
		Spawn(3, count);
		ScoreSystem.AddSP(9 * count);
	}
	
	private IEnumerator StartAutoSpawnMode()
	{
		for(int wave = 0; wave < enemySpawnOrder.Length; wave++)
		{
			for(int z = 0; z < enemySpawnOrder[wave].Length; z++)
			{
				yield return new WaitForSeconds(delay);

				if(GlobalVaribles.isNetworkMode)
				{
					if(!GlobalVaribles.isNetworkGameStarted) 
					{
						continue;
					}
				}

				// Table entries are 1-based types. Entry 1 spawns prefab slot 0.
				int type = enemySpawnOrder[wave][z] - 1;
				Spawn(type, 1);
			}
			
			yield return new WaitForSeconds(interval);
		}
		
		isSpawnFinished = true;
	}
	
	protected virtual void Spawn(int i, int count)
	{
	}
	
	public void SpawnViaNetwork(int type, Vector3 pos, string id, int count)
	{
		if(type >= enemyPrefabs.Length)
		{
			Debug.LogWarning("Spawn index out of range!");
			return;
		}
		
		for(int i = 0; i < count; i++)
		{
			// The units line up at x = 15, 16, 17 and so on, keeping the sender's y and z.
			GameObject go = (GameObject)Instantiate(
				enemyPrefabs[type],
				new Vector3(15 + i, pos.y, pos.z),
				Quaternion.identity);
		
			go.transform.parent = enemyList;
			
			if(GlobalVaribles.isNetworkMode)
			{
				EnemyBase enemyBase = go.GetComponent<EnemyBase>();
				// Units get the opposite team from this spawner, the id with a suffix i, and head
				// left.
				enemyBase.team = team == Team.Player1 ? Team.Player2 : Team.Player1;
				enemyBase.id = id + i;
				enemyBase.m_dir = -1;
				
				//Avoid spawn deadly with same time.
				enemyBase.skillCoolDown = 2 * (i + 1);
			}
		}
	}
	
	/// <summary>
	/// Only the first child with a matching id runs Die.
	/// </summary>
	public void EnemyDieViaNetwork(string id)
	{
		foreach(Transform child in enemyList)
		{
			EnemyBase script = child.gameObject.GetComponent<EnemyBase>();
			
			if(script.id == id)
			{
				StartCoroutine(script.Die());
				break;
			}
		}
	}
}
