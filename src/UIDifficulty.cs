/*
 * Drives the difficulty drop-down: InitButtons locks the levels above the stored difficulty and
 * reapplies the session's choice. Each option sets the label text and colour, closes the group,
 * stores the value globally and rebuilds the level icons at the end of the frame.
 */
using UnityEngine;
using System.Collections;

public class UIDifficulty : MonoBehaviour
{
	public GameObject group;
	public UILabel label;
	
	public UIButton mediumBtn;
	
	public UIButton hardBtn;
	
	public GameObject lock1;
	
	public GameObject lock2;
	
	public LevelSystem levelSystem;
	
	// Use this for initialization
	void Start ()
	{
		InitButtons();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	public void InitButtons()
	{
		int oldDiff = ParseHandler.GetDifficulty();
		// A value of -1 marks that nothing was chosen this session, so the stored value is
		// adopted; a stored 1 locks medium and hard, and a stored 2 locks hard only.
		if (GlobalVaribles.difficulty == -1) {
			GlobalVaribles.difficulty = oldDiff;
		}
		if (oldDiff == 1) {
			mediumBtn.isEnabled = false;
			hardBtn.isEnabled = false;
			
			lock1.SetActive(true);
			lock2.SetActive(true);
		}
		if (oldDiff == 2) {
			hardBtn.isEnabled = false;
			lock2.SetActive(true);
		}
		// Values outside 1 to 3 leave the label and icons untouched.
		switch (GlobalVaribles.difficulty) {
			case 1:
				OnEasyClicked();
				break;
			case 2:
				OnMediumClicked();
				break;
			case 3:
				OnHardClicked();
				break;
		}
	}
	
	IEnumerator SetupIcons()
	{
		yield return new WaitForEndOfFrame();
		levelSystem.SetupIcons();
	}
	
	public void OnEasyClicked()
	{
		label.text = "Easy";
		label.color = Color.green;
		group.SetActive(false);
		GlobalVaribles.difficulty = 1;
		StartCoroutine(SetupIcons());
	}
	
	public void OnMediumClicked()
	{
		label.text = "Medium";
		label.color = Color.yellow;
		group.SetActive(false);
		GlobalVaribles.difficulty = 2;
		StartCoroutine(SetupIcons());
	}
	
	public void OnHardClicked()
	{
		label.text = "Hard";
		label.color = Color.red;
		group.SetActive(false);
		GlobalVaribles.difficulty = 3;
		StartCoroutine(SetupIcons());
		UIPopup.ShowPopup("Zombies can only be killed by HEADSHOT in hard mode!");
	}
	
	public void OnDifficultyClicked() {
		group.SetActive(!group.activeSelf);
	}
}
