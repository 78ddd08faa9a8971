/*
 * On start, records the daily stamp through ParseHandler and shows the reward panel when its
 * callback fires.
 */
using UnityEngine;

public class DailyLoginReward : MonoBehaviour {

	public GameObject rewardPanel;

	// Use this for initialization
	void Start () 
	{
		Stamp ();
	}

	void Stamp()
	{
		ParseHandler.Stamped (OnRewardReceived);
	}

	public void OnRewardReceived(string str)
	{
		rewardPanel.SetActive (true);
	}

	public void HidePanel()
	{
		rewardPanel.SetActive (false);
	}
}
