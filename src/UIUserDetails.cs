/*
 * Shows the player's profile. Start fills in the name, wins, losses, experience bar and level,
 * loads the profile picture in a coroutine, and starts an asynchronous query for the ten highest
 * Player scores. The buttons close the panel, open the store, or log out, reset flags and load the
 * preloader.
 */
using UnityEngine;
using System.Collections;

using Parse;

public class UIUserDetails : MonoBehaviour {
	public UITexture playerImage;
	public UILabel nameLabel;
	public UILabel totolWinLabel;
	public UILabel totalLoseLabel;
	public UILabel expLabel;
	public UILabel rankLabel;
	public UISlider expSlider;
	public Animator anim;

	bool isDataRetrieved = false;

	System.Collections.Generic.IEnumerable<ParseObject> bestTen;
	void Start () {
		if (anim)
		{
			anim.SetBool("Dismiss", false);
		}

		SetPlayerInfo();

		GetBestTen();
	}

	IEnumerator WaitForDestroy () {
		yield return new WaitForSeconds(0.5f);
		gameObject.SetActive(false);
	}

	public void OnCloseClicked(){
		gameObject.SetActive(false);
	}

	public void OnShopClicked(){
		Application.LoadLevel("Store");
	}

	public void OnSignOutClicked(){
		FB.Logout();

		GlobalVaribles.ResetFlags();
		Application.LoadLevel("Preloader");
	}

	void SetPlayerInfo(){
		int totalWin = ParseHandler.GetTotalWin();
		int totalLose = ParseHandler.GetTotalLose();
		int exp = GlobalVaribles.CalcuScore(totalWin, totalLose);
		int rank = GetRanking(exp);
		nameLabel.text = ParseHandler.GetUserName();
		totolWinLabel.text = totalWin.ToString();
		totalLoseLabel.text = totalLose.ToString();
		rankLabel.text = "LEVEL " + rank + " (" + LevelAndRank.RANK_TITLE[rank] + ")";
		expLabel.text = "EXP:  " + exp + "/" + GetRankExpByLevel(rank);
		float per = (float)exp / GetRankExpByLevel(rank);
		expSlider.value = per;
		StartCoroutine(SetImage(ParseHandler.GetFacebookID(), playerImage));
	}

	/// <summary>
	/// Scans the thresholds from the highest down and returns one past the index of the first
	/// threshold that exp strictly exceeds. If the table held 100, 300, 600, then exp 350 gives 2,
	/// exp 300 gives 1, and exp of 100 or less gives 0.
	/// </summary>
	int GetRanking(int exp){

		int length = LevelAndRank.EXP_TO_LEVEL_UP.Length;
		int[] expList = LevelAndRank.EXP_TO_LEVEL_UP;
		for( int i = length-1; i >= 0; i -- ){
			int currentExpRequirement = expList[i];
			if (exp > currentExpRequirement)
			{
				return i + 1;
			}
		}
		return 0;
	}

	/// <summary>
	/// Levels above 3 are clamped to index 3. With the same table, level 2 returns 600, so exp 350
	/// fills the bar to about 0.58.
	/// </summary>
	int GetRankExpByLevel(int level){
		int newLevel = level;
		if (newLevel > 3)
		{
			newLevel = 3;
		}
		return LevelAndRank.EXP_TO_LEVEL_UP[newLevel];
	}

	IEnumerator SetImage(string fbID, UITexture image){
		var imageRequest = new WWW("https://graph.facebook.com/" + fbID + "/picture?type=normal");
		Texture2D picture = new Texture2D (128, 128, TextureFormat.DXT1, false);
		yield return imageRequest;
		
		// The texture is assigned to the UI first and is filled from the finished download right
		// after.
		image.mainTexture = picture;
		imageRequest.LoadImageIntoTexture(picture);
		
	}

	void GetBestTen(){
		var query = ParseObject.GetQuery("Player").OrderByDescending("Score").Limit(10);
		// On failure, each inner exception's message and code are logged. On success, the results
		// are kept in bestTen, each Email and the count are logged, and isDataRetrieved is set.
		query.FindAsync().ContinueWith(task => {
				
				if (task.IsFaulted) {
					foreach (var e in task.Exception.InnerExceptions) {
						ParseException parseException = (ParseException)e;
						Debug.Log("Error message " + parseException.Message);
						Debug.Log("Error code: " + parseException.Code);
					}
				}
				else {
					bestTen = task.Result;
					
					int rank = 0;
					foreach (var r in bestTen){
						rank ++;
						Debug.Log(r.Get<string>("Email"));
					}

					Debug.Log(rank);

					isDataRetrieved = true;
				}
		});
	}
}
