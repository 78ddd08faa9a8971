/*
 * Scales this object uniformly so its sprite's width matches the sprite on the object named
 * Search; Start gives up if either one is missing.
 */
using UnityEngine;
using System.Collections;

public class AdjustWidth : MonoBehaviour {

	UISprite referenceSprite;
	UISprite selfSprite;

	// Use this for initialization
	void Start () {
		GameObject searchObj = GameObject.Find("Search");
		if (searchObj == null)
		{
			return;
		}
		referenceSprite = searchObj.GetComponent<UISprite>();

		if ( referenceSprite == null)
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

		int width = referenceSprite.width;
		int selfWidth = selfSprite.width;

		// For example, a Search width of 300 over an own width of 150 gives a ratio of 2 on every
		// axis.
		float ratio = (float)width / selfWidth ;

		transform.localScale = new Vector3( ratio, ratio, ratio );
	}
}
