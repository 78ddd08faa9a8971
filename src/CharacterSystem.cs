/*
 * Drives one character slot on a character-selection screen. It reads unlock flags and the
 * character in use from ParseHandler.player, then shows the choose, unlock or equipped controls
 * and swaps the portrait shader between grayscale and colored. Button handlers show a loading
 * overlay and call ParseHandler.UnlockCharacter. That callback only sets a flag; Update then
 * broadcasts RefreshOnMessage under parent, and each receiver rebuilds its content on its next
 * frame and removes the loading overlays.
 */
using UnityEngine;
using System.Collections;

public class CharacterSystem : MonoBehaviour 
{
	public int characterId;
	public GameObject unlockBtn;
	public GameObject chooseBtn;
	public GameObject equipLabel;
	public UITexture characterTex;
	public UILabel gemPriceLabel;
	public GameObject parent;
	/// <summary>
	/// Set by messages or callbacks; Update runs SetContent and StopLoading once, then clears it.
	/// </summary>
	bool refresh;
	/// <summary>
	/// Set when an unlock or change request finishes; Update sends RefreshOnMessage under parent,
	/// then clears it.
	/// </summary>
	bool broadcast;
	/// <summary>
	/// Assigned in SetContent, so GrayOut relies on SetContent having run first.
	/// </summary>
	Shader grayScaleShader;

	// Use this for initialization
	void Start () 
	{
		SetContent ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (refresh) 
		{
			SetContent();
			refresh = false;
			StopLoading();
		}

		if (broadcast) 
		{
			parent.BroadcastMessage ("RefreshOnMessage");
			broadcast = false;
		}

	}

	void SetContent()
	{
		gemPriceLabel.text = ParseHandler.priceObj["CharacterUnlock"].ToString ();
		
		
		bool isUnlocked = false;
		grayScaleShader = Shader.Find ("Custom/GreyScale");

		// Only ids 1 to 3 map to an unlock flag; any other id stays locked.
		if (characterId == 1) 
		{
			isUnlocked = bool.Parse(ParseHandler.player["Character1Unlock"].ToString());	
		}

		if (characterId == 2) 
		{
			isUnlocked = bool.Parse(ParseHandler.player["Character2Unlock"].ToString());	
		}

		if (characterId == 3) 
		{
			isUnlocked = bool.Parse(ParseHandler.player["Character3Unlock"].ToString());	
		}


		// A value of 0 means no character has been chosen yet, so every slot offers Choose, and
		// none is grayed or colored here.
		int characterInUse = int.Parse(ParseHandler.player["CharacterInUse"].ToString());

		if (characterInUse == 0) 
		{
			Debug.Log("characterInUse == 0");
			//When character system first set-up
			chooseBtn.SetActive (true);
			unlockBtn.SetActive (false);

		} 
		else //characterInUse > 0
		{
			chooseBtn.SetActive (false);
			unlockBtn.SetActive (true);
			
			// Example: with character 2 in use, slot 2 shows Equipped with both buttons hidden.
			// Slot 3 gets Choose if it is unlocked and keeps Unlock otherwise.
			if (characterInUse == characterId) 
			{
				ColorIn ();
				equipLabel.SetActive (true);
				unlockBtn.SetActive (false);
			}
			else
			{
				GrayOut ();
				equipLabel.SetActive (false);

				if (isUnlocked) 
				{
					unlockBtn.SetActive(false);
					chooseBtn.SetActive(true);
				}
			}
		}
	}
	
	public void GrayOut()
	{		
		characterTex.shader = grayScaleShader;
	}
	
	public void ColorIn()
	{		
		characterTex.shader = Shader.Find("Unlit/Transparent Colored");
	}

	public void UnlockCharacter()
	{
		StartCoroutine (ShowLoading ());
		// The price is read back from the label text that SetContent filled; a non-numeric label
		// makes int.Parse throw before any request is sent.
		ParseHandler.UnlockCharacter (characterId, 0,int.Parse (gemPriceLabel.text), OnUnlockCharacterFinished);
	}

	public void OnChangeCharacter()
	{
		int characterInUse = int.Parse (ParseHandler.player ["CharacterInUse"].ToString ());

		// With no character in use yet, choosing any slot is sent as an unlock at zero price,
		// without the unlock check.
		if (characterInUse == 0) 
		{
			StartCoroutine (ShowLoading ());
			ParseHandler.UnlockCharacter (characterId, 0,0, OnUnlockCharacterFinished);
		} 
		else 
		{

		
			//Check if unlocked
			bool isUnlocked = false;
			
			if (characterId == 1) 
			{
				isUnlocked = bool.Parse(ParseHandler.player["Character1Unlock"].ToString());	
			}
			
			if (characterId == 2) 
			{
				isUnlocked = bool.Parse(ParseHandler.player["Character2Unlock"].ToString());	
			}
			
			if (characterId == 3) 
			{
				isUnlocked = bool.Parse(ParseHandler.player["Character3Unlock"].ToString());	
			}
			
			if (!isUnlocked) 
			{
				UIPopup.ShowPopup("Please unlock the character first.");
				return;
			}

			
			StartCoroutine (ShowLoading ());
			// An unlocked character is selected through the same unlock call, at zero price.
			ParseHandler.UnlockCharacter (characterId, 0,0, OnUnlockCharacterFinished);
		}
	}
	
	/// <summary>
	/// Refreshes only this slot, whereas OnUnlockCharacterFinished refreshes every slot under
	/// parent through the broadcast.
	/// </summary>
	public void OnUpgradeCharacterFinished (string result)
	{
		refresh = true;
		UnityEngine.Debug.Log ("OnUpgradeWeaponFinished");
	}
	
	public void OnUnlockCharacterFinished (string result)
	{
		broadcast = true;
		UnityEngine.Debug.Log ("OnUnlockWeaponFinished");
	}
	
	/// <summary>
	/// Target of the BroadcastMessage sent from Update; the refresh itself happens on this slot's
	/// next Update.
	/// </summary>
	public void RefreshOnMessage()
	{
		refresh = true;
	}

	/// <summary>
	/// Spawns the loading prefab under the UI root at double scale. The zero-second wait only makes
	/// this a coroutine.
	/// </summary>
	IEnumerator ShowLoading ()
	{
		GameObject loadingObject = Resources.Load ("Prefabs/UI/Loading") as GameObject;
		GameObject loading = Instantiate (loadingObject, new Vector3(0,0,0), Quaternion.identity) as GameObject;
		GameObject root = GameObject.Find ("UI Root (2D)");
		loading.transform.parent = root.transform;
		loading.transform.localScale = new Vector3(2,2,2);
		yield return new WaitForSeconds (0);
	}

	/// <summary>
	/// Destroys every object tagged Loading in the scene, not only the ones this slot created.
	/// </summary>
	public void StopLoading()
	{
		GameObject[] loadings = GameObject.FindGameObjectsWithTag ("Loading");
		
		foreach(GameObject l in loadings)
		{
			Destroy(l);
		}
	}
}
