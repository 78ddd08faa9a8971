using UnityEngine;

public class UIGuestMode : MonoBehaviour
{
	public GameObject profileBtn;
	public GameObject characterBtn;
	// Use this for initialization
	void Start () {
		if (!GlobalVaribles.isFacebookLoggedin) {
			profileBtn.SetActive(false);
			characterBtn.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
