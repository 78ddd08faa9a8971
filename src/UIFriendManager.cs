using UnityEngine;

public class UIFriendManager : MonoBehaviour
{
	public UILabel email2Add;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnAddClicked() {
		if (email2Add.text != string.Empty) {
			ParseHandler.AddFriend(email2Add.text);
		}
	}
}
