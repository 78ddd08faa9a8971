using UnityEngine;
using System.Collections;

public class AdjustWidth : MonoBehaviour {

	UISprite referencSprite;
	UISprite selfSprite;

	// Use this for initialization
	void Start () {
		GameObject searchObj = GameObject.Find("Search");
		if (searchObj == null)
		{
			return;
		}
		referencSprite = searchObj.GetComponent<UISprite>();

		if ( referencSprite == null)
		{
			return;
		}

		selfSprite = gameObject.GetComponent<UISprite>();
		StartCoroutine(Adjust());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator Adjust(){
		yield return new WaitForEndOfFrame();

		int width = referencSprite.width;
		int selfWidth = selfSprite.width;

		float ratio = (float)width / selfWidth ;

		transform.localScale = new Vector3( ratio, ratio, ratio );
	}
}
