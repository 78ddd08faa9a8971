/*
 * Leaderboard screen: at start it fills in the player's own stats, creates the empty rank cells
 * and issues two Parse queries. One query fetches the ten highest-scoring players and the other
 * counts players above the player's score. The query continuations only store results and raise
 * flags; Update then writes them into the cells and the rank label and clears each flag. The level
 * shown comes from win and loss counts through GlobalVaribles.CalcuScore, while the score label
 * shows the stored score.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Parse;

public class UIRankPanel : MonoBehaviour
{
	public GameObject cellPrefab;
	
	public Transform rankPanel;
	
	//cell list
	private List<UIRankCell> m_CellList = new List<UIRankCell>();
	/// <summary>
	/// Placeholder until the count query returns; the label is written only after isMyRankRetrieved
	/// is set.
	/// </summary>
	private int m_MyRank = 9999999;
	
	/// <summary>
	/// SetContent writes one cell per returned player, up to ten, so this must be at least the
	/// number of rows the query can return.
	/// </summary>
	public int totalCellCount;
	
	//My info panel
	public UILabel myName;
	
	public UILabel myLevel;
	
	public UILabel myRank;
	
	public UILabel myScore;
	
	public UILabel myWin;
	
	public UILabel myLose;
	
	public UITexture myPhoto;
	
	//check is completed
	private bool isDataRetrieved = false;
	
	private IEnumerable<ParseObject> bestTen;
	
	private bool isMyRankRetrieved = false;
	
	// Use this for initialization
	void Start ()
	{
		SetMyInfo();		
		GetMyRank();
		// Cells are created before the top-ten query starts, so they exist when SetContent runs.
		InitCells();
		GetBestTen();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (isDataRetrieved) {
			SetContent();
			isDataRetrieved = false;
		}
		
		if (isMyRankRetrieved) {
			SetMyRank();
			isMyRankRetrieved = false;
		}
	}
	
	private void InitCells() 
	{
		
		for(int i = 0; i < totalCellCount; i++)
		{
			GameObject tmpObj = Instantiate(cellPrefab) as GameObject;
			tmpObj.transform.parent = rankPanel;		
			// Rows step down 105 units from y 170: the first at 170, the second at 65 and the
			// third at -40.
			tmpObj.transform.localPosition = new Vector3(-127, 170 - i * 105, 0);		
			tmpObj.transform.localScale = new Vector3(1, 1, 1);
			UIRankCell tmpCell = tmpObj.GetComponent<UIRankCell>();
			m_CellList.Add(tmpCell);			
		}
		
	}
	
	private void GetBestTen()
	{		
		ParseQuery<ParseObject> query = ParseObject.GetQuery ("Player").OrderByDescending("Score").Limit(10);
		
		query.FindAsync().ContinueWith(task =>
		{
			if (task.IsFaulted)
	        {
	            foreach (Exception e in task.Exception.InnerExceptions)
	            {
	            	ParseException error = e as ParseException;
	                Debug.Log("Error message " + e.Message);
	                if (error != null)
	                	Debug.Log("Error code: " + error.Code);
	            }
	        }
	        else
	        {
				// bestTen is enumerated here for logging and again in SetContent.
				bestTen = task.Result;
				int count = 0;
				foreach (ParseObject account in bestTen) {  
			 		count++;
			 		Debug.Log (account.Get<string> ("Email"));
				}
				Debug.Log(count);
				// The continuation touches no UI objects; the flag hands the result to Update,
				// which runs on Unity's main thread.
				isDataRetrieved = true;
	        }
		});
	}
	
	private void GetMyRank()
	{
		ParseQuery<ParseObject> query = ParseObject.GetQuery ("Player").WhereGreaterThan("Score", ParseHandler.GetScore());
		query.CountAsync().ContinueWith(task =>
		{
			if (task.IsFaulted)
	        {
	            foreach (Exception e in task.Exception.InnerExceptions)
	            {
	            	ParseException error = e as ParseException;
	                Debug.Log("Error message " + e.Message);
	                if (error != null)
	                	Debug.Log("Error code: " + error.Code);
	            }
	        }
	        else
	        {
				// Rank is the number of players with a strictly higher score plus one, so four
				// higher players give rank 5 and tied players share a rank.
				m_MyRank = task.Result + 1;
				Debug.Log("MYRank : " + m_MyRank);
				isMyRankRetrieved = true;
	        }
		});
	}
	
	//set the Myinfo
	private void SetMyInfo() {
		int currentWin = ParseHandler.GetTotalWin();
		int currentLose = ParseHandler.GetTotalLose();
		//calcu the score
		int score = GlobalVaribles.CalcuScore(currentWin, currentLose);
		//get the level
		int level = GetRanking(score);

		myName.text = ParseHandler.GetUserName();
		myScore.text = ParseHandler.GetScore().ToString();
		myWin.text = "WIN: " + currentWin.ToString();
		myLose.text = "LOSES: " + currentLose.ToString();
		myLevel.text = "LEVEL " + level;	
		StartCoroutine(SetImage(ParseHandler.GetFacebookID(), myPhoto));
	}
	
	//set myrank
	private void SetMyRank() {
		myRank.text = "RANK "+ m_MyRank.ToString();
	}
	
	private IEnumerator SetImage(string fbID, UITexture image) {
		
		WWW imageRequest = new WWW("https://graph.facebook.com/"+fbID+"/picture?type=normal");
        Texture2D picture = new Texture2D(128, 128, TextureFormat.DXT1, false);
        yield return imageRequest;
        // The blank texture is assigned before the download and filled in place when it completes.
        image.mainTexture = picture;
        imageRequest.LoadImageIntoTexture(picture);
    }
	
	//calculate
	private int GetRanking(int exp)
	{
		// Scans the thresholds from the top and returns one past the index of the highest one
		// exceeded. With thresholds 100, 300 and 600, a value of 350 gives level 2, and a value of
		// 100 or less gives 0.
		int[] expList = LevelAndRank.EXP_TO_LEVEL_UP;
		for (int i = expList.Length - 1; i >= 0; i--) {
			if (exp > expList [i]) {
				return i + 1;
			}
		}
		return 0;
	}	
	
	private void SetContent () {
		int i = 0;		
		foreach (ParseObject item in bestTen) {
			m_CellList[i].mName.text = item.Get<string>("Username");			
			m_CellList[i].mRank.text = (i + 1).ToString() + ".";
			m_CellList[i].mScore.text = item.Get<int>("Score").ToString();
			// Character values other than 1, 2 or 3 leave the prefab's avatar sprite unchanged.
			int charIndex = item.Get<int>("CharacterInUse");
			if (charIndex == 3) {
				m_CellList[i].mAvatar.spriteName = "avatar03";
			}
			if (charIndex == 1) {
				m_CellList[i].mAvatar.spriteName = "avatar01";
			}
			if (charIndex == 2) {
				m_CellList[i].mAvatar.spriteName = "avatar02";
			}
			i += 1;			
		}
	}
}
