/*
 * Title-screen controller. It plays the opening music, applies saved sound settings and requests
 * settings and prices from ParseHandler. After Facebook login, Update shows a loading overlay and
 * disables the start button. Once all seven readiness flags are set, it removes the overlay, sets
 * up game parameters and enables START GAME. The button label doubles as state: pressing it logs
 * in before loading is done, and afterwards opens the tutorial for new users or the home scene.
 */
using UnityEngine;
using System.Collections;

public class GameStarter : MonoBehaviour {

	
	public GameObject menu;
	public UILabel startBtnLabel;
	public UIButton startBtn;
	public Animator startBtnAnim;
	/// <summary>
	/// Each flag makes its branch in Update run only once.
	/// </summary>
	bool isLoadingShown = false;
	bool isLoadingDone = false;
	public FacebookHandler FBHandler;

	// Use this for initialization
	void Start () 
	{
		AudioController.PlayMusic ("OP");
		int sfx = PlayerPrefs.GetInt ("SFX");
		int music = PlayerPrefs.GetInt ("MUSIC");
		
		if (sfx == 0 && PlayerPrefs.HasKey("SFX")) 
		{
			AudioController.SetCategoryVolume("SFX", 0.01f);
			AudioController.SetCategoryVolume("Zombie", 0.01f);
		}
		
		if (music == 0 && PlayerPrefs.HasKey("MUSIC"))
		{
			AudioController.SetCategoryVolume("Music", 0.01f);
		}

		
		ParseHandler.GetSetting ();
		ParseHandler.GetPrices ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// All seven global flags must be true, and each is set outside this class.
		if ( GlobalVaribles.isFacebookLoggedin &&
			 GlobalVaribles.isFriendListRetrieved &&
			 GlobalVaribles.isGameServerInitialized &&
			 GlobalVaribles.isNotificationInitialized &&
			 GlobalVaribles.isParseInfoRetrieved &&
			 GlobalVaribles.isGameSettingDownloaded &&
			 GlobalVaribles.isGamePriceDownloaded &&
			 !isLoadingDone) 
		{
			StopLoading();
			GlobalVaribles.SetupGameParameters();
			startBtn.isEnabled = true;
			startBtnLabel.text = "START GAME";
			
			startBtnAnim.enabled = true;
			AudioController.Stop("Nose");
			isLoadingDone = true;

		}

		if (GlobalVaribles.isFacebookLoggedin && !isLoadingShown) 
		{
			StartCoroutine(ShowLoading());
			isLoadingShown = true;
			startBtnLabel.gameObject.SetActive(true);
			startBtn.isEnabled = false;
			startBtnAnim.enabled = false;
			startBtnLabel.text = "LOADING, PLEASE WAIT";
		}
		
	}

	IEnumerator ShowLoading ()
	{
		GameObject loadingObject = Resources.Load ("Prefabs/UI/Loading") as GameObject;
		GameObject loading = Instantiate (loadingObject, new Vector3(0,0,0), Quaternion.identity) as GameObject;
		GameObject root = GameObject.Find ("UI Root (2D)");
		loading.transform.parent = root.transform;
		loading.transform.localScale = new Vector3(2,2,2);
		yield return new WaitForSeconds (0);
	}

	public void OnStartGameClicked()
	{
		// Any other label text, including the loading message, triggers a Facebook login instead.
		if (startBtnLabel.text == "START GAME") 
		{
			if (CheckFirstTime()) 
			{
				Application.LoadLevel ("Tutorial");
			} 
			else 
			{
				Application.LoadLevel ("Home");
			}
		} 
		else 
		{
			FBHandler.OnLoginClicked();
		}
	}

	/// <summary>
	/// Loads Home directly, without waiting for the readiness flags.
	/// </summary>
	public 	void PlayGuest()
	{
		Application.LoadLevel ("Home");
	}

	public void StopLoading()
	{
		GameObject[] loadings = GameObject.FindGameObjectsWithTag ("Loading");
		
		foreach(GameObject l in loadings)
		{
			Destroy(l);
		}
	}

	bool CheckFirstTime()
	{
		return ParseHandler.IsNewUser ();
	}

	

	

}
