/*
 * On Awake, fills the name, cash and gold labels from the current player record and turns its
 * numeric Rank into a title.
 */
using UnityEngine;
using Parse;


public class UIUserDetail : MonoBehaviour {

	public UILabel nameLabel;
	public UILabel levelLabel;
	public UILabel cashLabel;
	public UILabel goldLabel;

	// Use this for initialization
	void Awake () {
		ParseObject parseObj = ParseHandler.player;

		nameLabel.text = parseObj["Username"].ToString();
		cashLabel.text = parseObj["Cash"].ToString();
		goldLabel.text =  parseObj["Gold"].ToString();

		// Ranks 1 to 5 get their own title, and any other integer gets the default; a Rank that is
		// not an integer makes int.Parse throw.
		int rank = int.Parse(parseObj["Rank"].ToString());

		switch (rank)
		{
		case 1:
			levelLabel.text = "Noob";
			break;
		case 2:
			levelLabel.text = "Mid";
			break;
		case 3:
			levelLabel.text = "Senior";
			break;
		case 4:
			levelLabel.text = "Commander";
			break;
		case 5:
			levelLabel.text = "Zombinator";
			break;
		default:
			levelLabel.text = "Noobinator";
			break;
		}
	}

}
