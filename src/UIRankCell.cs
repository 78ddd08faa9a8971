using UnityEngine;

public class UIRankCell : MonoBehaviour
{
	public UILabel mName;
	
	public UILabel mScore;
	
	public UILabel mRank;
	
	public UISprite mAvatar;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
