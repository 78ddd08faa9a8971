/*
 * Profile screen with tabs for character, weapon, tower, armor and helmet panels, where the active
 * tab is tinted white and the others brown. The character and weapon tabs show three choices with
 * the one in use first. Clicking a choice sends a change to ParseHandler and shows a loading
 * overlay. The change callbacks only set refresh, and Update then rebuilds both button rows from
 * the player record and removes the overlay.
 */
using UnityEngine;
using System.Collections;
using System;

public class UIProfile : MonoBehaviour
{
	/// <summary>
	/// Both prefixes end in 0, which the click handlers split on to read the item number back from
	/// a sprite name.
	/// </summary>
	const string CHARACTER_PREFIX = "spwanBtn0";
	const string WEAPON_PREFIX    = "spwanBtn0";
	
	public GameObject CharacterPanel;
	public GameObject WeaponPanel;
	public GameObject TowerPanel;
	public GameObject ArmorPanel;
	public GameObject HelmetPanel;
	
	public UIButton  characterBtn;
	public UIButton  weaponBtn;
	public UIButton  towerBtn;
	public UIButton  armorBtn;
	public UIButton  helmetBtn;
	
	/// <summary>
	/// c1 always shows the item in use, and c2 and c3 show the other two in ascending order.
	/// </summary>
	public UIButton c1;
	public UIButton c2;
	public UIButton c3;
	
	public UIButton w1;
	public UIButton w2;
	public UIButton w3;
	
	//used by character and weapon changed callback methods
	private bool refresh;
	
	void InitCharacter ()
	{
		//Setup first, second, third character's sprite name
		int currentCharacterInUse = int.Parse (ParseHandler.player ["CharacterInUse"].ToString ());
		c1.normalSprite = CHARACTER_PREFIX + currentCharacterInUse;
		
		int second;
		int third;
	    
		// With character 2 in use, c1 shows spwanBtn02, c2 shows spwanBtn01 and c3 shows
		// spwanBtn03. Any value outside 1 to 3 still goes on c1, with 2 and 3 on the others.
		// int.Parse above throws if the stored value is not an integer.
		switch (currentCharacterInUse) {
		case 1:
			second = 2;
			third = 3;
			break;
		case 2:
			second = 1;
			third = 3;
			break;
		case 3:
			second = 1;
			third = 2;
			break;
	    default:
			second = 2;
			third = 3;
			break;
		}
		c2.normalSprite = CHARACTER_PREFIX + second;
		c3.normalSprite = CHARACTER_PREFIX + third;
	}
	
	void InitWeapon ()
	{
		//Setup first, second, third weapon's sprite name
		int currentWeaponInUse = int.Parse (ParseHandler.player ["WeaponInUse"].ToString ());
		Debug.Log("currentWeapon:"+currentWeaponInUse);
		w1.normalSprite = WEAPON_PREFIX + currentWeaponInUse;
		
		int second;
		int third;
	    
		// Uses the same ordering rule as the character row, fed by the player's WeaponInUse value.
		switch (currentWeaponInUse) {
		case 1:
			second = 2;
			third = 3;
			break;
		case 2:
			second = 1;
			third = 3;
			break;
		case 3:
			second = 1;
			third = 2;
			break;
	    default:
			second = 2;
			third = 3;
			break;
		}
		w2.normalSprite = WEAPON_PREFIX + second;
		w3.normalSprite = WEAPON_PREFIX + third;
	}
	
	/// <summary>
	/// Each tab handler activates only its own panel and tints only its own button white; the
	/// character and weapon tabs also rebuild their rows so they match the player record.
	/// </summary>
	public void OnCharacterPanelClicked ()
	{
		CharacterPanel.SetActive (true);
		WeaponPanel.SetActive (false);
		TowerPanel.SetActive (false);
		ArmorPanel.SetActive(false);
		HelmetPanel.SetActive(false);
		
		characterBtn.defaultColor = Util.RGBA(255,255,255,255);
		weaponBtn.defaultColor = Util.RGBA(103,88,62,255);
		towerBtn.defaultColor = Util.RGBA(103,88,62,255);
		armorBtn.defaultColor = Util.RGBA(103,88,62,255);
		helmetBtn.defaultColor = Util.RGBA(103,88,62,255);
		
		InitCharacter ();
	}
	
	public void OnWeaponPanelClicked ()
	{
		CharacterPanel.SetActive (false);
		WeaponPanel.SetActive (true);
		TowerPanel.SetActive (false);
		ArmorPanel.SetActive(false);
		HelmetPanel.SetActive(false);
		characterBtn.defaultColor = Util.RGBA(103,88,62,255);
		weaponBtn.defaultColor = Util.RGBA(255,255,255,255);
		towerBtn.defaultColor = Util.RGBA(103,88,62,255);
		armorBtn.defaultColor = Util.RGBA(103,88,62,255);
		helmetBtn.defaultColor = Util.RGBA(103,88,62,255);
		InitWeapon();
	}
	
	public void OnTowerPanelClicked(){
		CharacterPanel.SetActive (false);
		WeaponPanel.SetActive (false);
		TowerPanel.SetActive (true);
		ArmorPanel.SetActive(false);
		HelmetPanel.SetActive(false);
		
		characterBtn.defaultColor = Util.RGBA(103,88,62,255);
		weaponBtn.defaultColor = Util.RGBA(103,88,62,255);
		towerBtn.defaultColor = Util.RGBA(255,255,255,255);
		armorBtn.defaultColor = Util.RGBA(103,88,62,255);
		helmetBtn.defaultColor = Util.RGBA(103,88,62,255);
	}
	
	public void OnArmorPanelClicked(){
		CharacterPanel.SetActive (false);
		WeaponPanel.SetActive (false);
		TowerPanel.SetActive (false);
		ArmorPanel.SetActive(true);
		HelmetPanel.SetActive(false);
		
		characterBtn.defaultColor = Util.RGBA(103,88,62,255);
		weaponBtn.defaultColor = Util.RGBA(103,88,62,255);
		towerBtn.defaultColor = Util.RGBA(103,88,62,255);
		armorBtn.defaultColor = Util.RGBA(255,255,255,255);
		helmetBtn.defaultColor = Util.RGBA(103,88,62,255);
	}
	
	public void OnHelmetPanelClicked(){
		CharacterPanel.SetActive (false);
		WeaponPanel.SetActive (false);
		TowerPanel.SetActive (false);
		ArmorPanel.SetActive(false);
		HelmetPanel.SetActive(true);
		
		characterBtn.defaultColor = Util.RGBA(103,88,62,255);
		weaponBtn.defaultColor = Util.RGBA(103,88,62,255);
		towerBtn.defaultColor = Util.RGBA(103,88,62,255);
		armorBtn.defaultColor = Util.RGBA(103,88,62,255);
		helmetBtn.defaultColor = Util.RGBA(255,255,255,255);
	}
	
	public void OnC1Clicked ()
	{
		// Splitting on '0' recovers the number: "spwanBtn02" gives "spwanBtn" and "2", so choose
		// is 2.
		string[] strs = c1.normalSprite.Split ('0');
		int choose = int.Parse (strs [1]);
		ParseHandler.ChangeCharacter (choose, 1, OnCharacterUpdated);//this will change to position 1
		StartCoroutine (ShowLoading ());
	}
	
	public void OnC2Clicked ()
	{
		string[] strs = c2.normalSprite.Split ('0');
		int choose = int.Parse (strs [1]);
		ParseHandler.ChangeCharacter (choose, 1, OnCharacterUpdated);
		StartCoroutine (ShowLoading ());
	}
	
	public void OnC3Clicked ()
	{
		string[] strs = c3.normalSprite.Split ('0');
		int choose = int.Parse (strs [1]);
		ParseHandler.ChangeCharacter (choose, 1, OnCharacterUpdated);
		StartCoroutine (ShowLoading ());
	}
	
	public void OnW2Clicked ()
	{
		string[] strs = w2.normalSprite.Split ('0');
		int choose = int.Parse (strs [1]);
		// Weapon choices also report through OnCharacterUpdated, so they share the same refresh
		// path.
		ParseHandler.ChangeWeapon (choose, 1, OnCharacterUpdated);
		StartCoroutine (ShowLoading ());
	}

	public void OnW3Clicked ()
	{
		string[] strs = w3.normalSprite.Split ('0');
		int choose = int.Parse (strs [1]);
		Debug.Log("Weapon:"+choose);
		ParseHandler.ChangeWeapon (choose, 1, OnCharacterUpdated);
		StartCoroutine (ShowLoading ());
	}
	
	public void UpgradeWeapon()
	{
		string[] strs = w1.normalSprite.Split ('0');
		int choose = int.Parse (strs [1]);
		// Upgrades the weapon currently in use, which is the one shown on w1.
		ParseHandler.UpgradeWeapon(choose, 100, 5, OnUpgradeWeaponFinished);
		StartCoroutine (ShowLoading());
	}
	
	/// <summary>
	/// Only a flag is set here; the rebuild and the overlay removal wait for the next Update.
	/// </summary>
	public void OnCharacterUpdated (string message)
	{
		refresh = true;
	}
	
	public void OnUpgradeWeaponFinished (string result)
	{
		refresh = true;
		Debug.Log("OnUpgradeWeaponFinished");
	}
	
	// Use this for initialization
	void Start ()
	{
		InitCharacter ();
		InitWeapon ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (refresh) {
			InitCharacter ();
			InitWeapon ();
			refresh = false;
			StopLoading ();
		}
	}
	
	/// <summary>
	/// All the work happens before the first yield, so the overlay exists as soon as StartCoroutine
	/// returns; it is parented to the 2D UI root at double scale.
	/// </summary>
	IEnumerator ShowLoading ()
	{
		GameObject loadingObject = Resources.Load ("Prefabs/UI/Loading") as GameObject;
		GameObject loading = 
			Instantiate (loadingObject, new Vector3 (0, 0, 0), Quaternion.identity) as GameObject;
		GameObject root = GameObject.Find ("UI Root (2D)");
		loading.transform.parent = root.transform;
		loading.transform.localScale = new Vector3 (2, 2, 2);
		yield return new WaitForSeconds (0);
	}
	
	public void StopLoading ()
	{
		// Overlays are found by the Loading tag rather than kept in a field, so every active
		// object carrying that tag is destroyed at once.
		GameObject[] gameList = GameObject.FindGameObjectsWithTag ("Loading");
		foreach (GameObject g in gameList) {
			Destroy (g);
		}
	}
}
