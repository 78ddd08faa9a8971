using UnityEngine;

//該 Script 負責在遊戲中隱藏 Restart 的按键，该按键只能在雙人對戦的房主可以點選
//避免配對時造成同步问题崩盤

public class UIAutoHideRestartBtn : MonoBehaviour {

	// Use this for initialization
	void Start () {
        if (GlobalVaribles.isNetworkMode) {
            this.gameObject.SetActive(false);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
