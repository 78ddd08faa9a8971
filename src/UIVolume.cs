/*
 * Settings panel for sound and notifications. Static helpers spawn the volume or pause prefab
 * under the 2D UI root. Start syncs the toggles, button sprites and audio category volumes with
 * the SFX, MUSIC and BLOCK PlayerPrefs keys, and each On handler flips one setting, applies it and
 * saves it. The pause variant stops game time, and OK, Home and Restart set it back to 1.
 */
using UnityEngine;

public class UIVolume : MonoBehaviour {
	public UIToggle sfxToggle;
	public UIToggle musicToggle;
	public UIToggle sfxToggleOff;
	public UIToggle musicToggleOff;

	public UIToggle notificationToggle;
	public UIToggle notificationToggleOff;

	public UIButton sfxBtn;
	public UIButton musicBtn;
	public UIButton notifBtn;

	public static void ShowVolume(){
		// If no object named UI Root (2D) exists, the new panel stays unparented with its prefab
		// transform.
		GameObject newObj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/UI/Volume", typeof(GameObject)));
		
		GameObject root = GameObject.Find("UI Root (2D)");
		if (root != null)
		{
			newObj.transform.parent = root.transform;
			newObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			newObj.transform.localPosition = new Vector3( 0.0f , 0.0f , 0.0f );
		}
	}

	public static void ShowVolumeWithPause(){
		GameObject newObj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/UI/PauseGame", typeof(GameObject)));
		
		GameObject root = GameObject.Find("UI Root (2D)");
		if (root != null)
		{
			newObj.transform.parent = root.transform;
			newObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			newObj.transform.localPosition = new Vector3( 0.0f , 0.0f , 0.0f );
		}

		// Scaled time stays frozen until ResumeWithDelay, OnHomeClicked or OnRestart sets it back
		// to 1.
		Time.timeScale = 0;
		Debug.Log("ShowVolumeWithPause");
	}
	// Use this for initialization
	void Start () {
		// A missing SFX key counts as on, just like a stored nonzero value. Muted categories are
		// set to 0.01 rather than 0, and SFX covers both the SFX and Zombie categories.
		if(!PlayerPrefs.HasKey("SFX"))
		{
			sfxToggle.value = true;
			sfxToggleOff.value = false;
			sfxBtn.normalSprite = "btn_On";
			sfxBtn.pressedSprite = "btn_On";

			AudioController.SetCategoryVolume("SFX",1.0f);
			AudioController.SetCategoryVolume("Zombie",1.0f);
		}
		else
		{
			int sfxOn = PlayerPrefs.GetInt("SFX");

			if (sfxOn == 0)
			{
				sfxToggle.value = false;
				sfxToggleOff.value = true;
				sfxBtn.normalSprite = "btn_Off";
				sfxBtn.pressedSprite = "btn_Off";
				
				AudioController.SetCategoryVolume("SFX",0.01f);
				AudioController.SetCategoryVolume("Zombie",0.01f);
			}
			else
			{
				sfxToggle.value = true;
				sfxToggleOff.value = false;
				sfxBtn.normalSprite = "btn_On";
				sfxBtn.pressedSprite = "btn_On";

				AudioController.SetCategoryVolume("SFX",1.0f);
				AudioController.SetCategoryVolume("Zombie",1.0f);
			}
		}

		// MUSIC follows the same rules, for the Music category alone.
		if(!PlayerPrefs.HasKey("MUSIC"))
		{
			musicToggle.value = true;
			musicToggleOff.value = false;
			musicBtn.normalSprite = "btn_On";
			musicBtn.pressedSprite = "btn_On";

			AudioController.SetCategoryVolume("Music",1.0f);
		}
		else
		{
			int songOn = PlayerPrefs.GetInt("MUSIC");
			
			if (songOn == 0)
			{
				musicToggle.value = false;
				musicToggleOff.value = true;
				musicBtn.normalSprite = "btn_Off";
				musicBtn.pressedSprite = "btn_Off";
				
				AudioController.SetCategoryVolume("Music",0.01f);
			}
			else
			{
				musicToggle.value = true;
				musicToggleOff.value = false;
				musicBtn.normalSprite = "btn_On";
				musicBtn.pressedSprite = "btn_On";

				AudioController.SetCategoryVolume("Music",1.0f);
			}
		}

		// notification
		if(!PlayerPrefs.HasKey("BLOCK"))
		{
			// Unlike sound, a missing BLOCK key shows notifications as off; only a stored nonzero
			// value shows them as on.
			notificationToggle.value = false;
			notificationToggleOff.value = true;
			notifBtn.normalSprite = "btn_Off";
			notifBtn.pressedSprite = "btn_Off";
		}
		else
		{
			int notifOn = PlayerPrefs.GetInt("BLOCK");
			
			if (notifOn == 0)
			{
				notificationToggle.value = false;
				notificationToggleOff.value = true;
				notifBtn.normalSprite = "btn_Off";
				notifBtn.pressedSprite = "btn_Off";
			}
			else
			{
				notificationToggle.value = true;
				notificationToggleOff.value = false;
				notifBtn.normalSprite = "btn_On";
				notifBtn.pressedSprite = "btn_On";
			}
		}
	}

	public void OnSFX()
	{
		Debug.Log("OnSFX");

		// The default of 1 matches Start, which shows a missing key as on. A stored 0 takes the
		// else branch, restores full volume and then saves 1.
		int sfxOn = PlayerPrefs.GetInt("SFX", 1);
		if(  sfxOn != 0)
		{
			Debug.Log("off");
			AudioController.SetCategoryVolume("SFX",0.01f);
			AudioController.SetCategoryVolume("Zombie",0.01f);

			sfxBtn.normalSprite = "btn_Off";
			sfxBtn.pressedSprite = "btn_Off";
		}
		else
		{
			Debug.Log("on");
			AudioController.SetCategoryVolume("SFX",1.0f);
			AudioController.SetCategoryVolume("Zombie",1.0f);

			sfxBtn.normalSprite = "btn_On";
			sfxBtn.pressedSprite = "btn_On";
		}

		// Saves the inverse of what was read, so a missing key, read as 1, is stored as 0.
		int result = sfxOn == 0 ? 1 : 0;
		PlayerPrefs.SetInt("SFX",result);
		PlayerPrefs.Save();
	}

	public void OnMusic ()
	{
		Debug.Log("OnMusic");

		// Same flip as OnSFX, for the Music category only.
		int songOn = PlayerPrefs.GetInt("MUSIC", 1);
		if(  songOn != 0)
		{
			Debug.Log("off");
			AudioController.SetCategoryVolume("Music",0.01f);

			musicBtn.normalSprite = "btn_Off";
			musicBtn.pressedSprite = "btn_Off";
		}
		else
		{
			Debug.Log("on");
			AudioController.SetCategoryVolume("Music",1.0f);

			musicBtn.normalSprite = "btn_On";
			musicBtn.pressedSprite = "btn_On";
		}

		int result = songOn == 0 ? 1 : 0;
		PlayerPrefs.SetInt("MUSIC",result);
		PlayerPrefs.Save();
	}

	public void OnNotification ()
	{
		Debug.Log("OnNotification");
		
		// Read without a default, so a missing BLOCK key reads as 0 and the first call stores 1,
		// which matches Start showing it as off.
		int notifOn = PlayerPrefs.GetInt("BLOCK");
		if(  notifOn != 0)
		{
			Debug.Log("off");

			notifBtn.normalSprite = "btn_Off";
			notifBtn.pressedSprite = "btn_Off";
		}
		else
		{
			Debug.Log("on");

			notifBtn.normalSprite = "btn_On";
			notifBtn.pressedSprite = "btn_On";
		}
		
		int result = notifOn == 0 ? 1 : 0;
		PlayerPrefs.SetInt("BLOCK",result);
		PlayerPrefs.Save();
	}

	public void OnOKClicked(){
		Debug.Log("OnOKClicked");
		StartCoroutine( ResumeWithDelay() );

	}

	/// <summary>
	/// WaitForEndOfFrame is not scaled by Time.timeScale, so these five frame waits still pass
	/// while paused; only then is time resumed and the panel destroyed.
	/// </summary>
	System.Collections.IEnumerator ResumeWithDelay(){
		Debug.Log("ResumeWithDelay");
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		Time.timeScale = 1;
		GameObject.Destroy(gameObject);
	}

	public void OnHomeClicked(){
		Time.timeScale = 1; // resume this incase it is used in pause mode
		// In network mode the Photon room is left before the Home scene loads.
		if (GlobalVaribles.isNetworkMode)
		{
			PhotonNetwork.LeaveRoom();
		}
		
		Application.LoadLevel("Home");
	}

	public void OnRestart(){
		Time.timeScale = 1; // resume this incase it is used in pause mode

        Application.LoadLevel("GameScene2");
	}
}
