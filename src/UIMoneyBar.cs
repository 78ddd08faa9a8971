using UnityEngine;

public class UIMoneyBar : MonoBehaviour
{
	
	public UILabel gemLabel;
	public UILabel cashLabel;
	
	// Use this for initialization
	void Start ()
	{
		init ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		init();
	}
	
	void init() {
		gemLabel.text = ParseHandler.player ["Gold"].ToString ();
		cashLabel.text = ParseHandler.player ["Cash"].ToString ();
	}
}
