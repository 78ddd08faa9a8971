/*
 * Spawns the PopUp prefab under the 2D UI root with a message and, optionally, a single static
 * callback. OnOKClicked runs that callback once, triggers the dismiss animation and destroys the
 * popup half a second later.
 */
using System;
using UnityEngine;
using System.Collections;

public class UIPopup : MonoBehaviour {
	
	public UILabel message;
	public Animator anim;
	
	public static Action<string> callback = null;
	
	public static void ShowPopup(string text)
	{
		GameObject uiPopUpObject = Instantiate(Resources.Load("Prefabs/UI/PopUp", typeof(GameObject))) as GameObject;
		GameObject root = GameObject.Find("UI Root (2D)");
		// Without the root, the popup is still created but is not parented and its text is not
		// set.
		if(root != null){
			uiPopUpObject.transform.parent=root.transform;
			uiPopUpObject.transform.localScale = new Vector3(1, 1, 1);
			uiPopUpObject.transform.localPosition = new Vector3(0,0,0);
			UIPopup uiPopup = uiPopUpObject.GetComponent<UIPopup>();
			uiPopup.message.text = text;
		}
	}
	
	public static void ShowPopupWithCallback(string text, Action<string> callMethod)
	{
		GameObject uiPopUpObject = Instantiate(Resources.Load("Prefabs/UI/PopUp", typeof(GameObject))) as GameObject;
		GameObject root = GameObject.Find("UI Root (2D)");
		if(root != null){
			uiPopUpObject.transform.parent=root.transform;
			uiPopUpObject.transform.localScale = new Vector3(1, 1, 1);
			uiPopUpObject.transform.localPosition = new Vector3(0,0,0);
			UIPopup uiPopup = uiPopUpObject.GetComponent<UIPopup>();
			uiPopup.message.text = text;
		}
		// Only one callback is held, so a second call replaces the first, and it is stored even
		// when the root is missing.
		callback = callMethod;
	}
	
	public void OnOKClicked()
	{
		if (anim) {
			anim.SetBool("Dismiss", true);
		}
		if (callback != null) {
			// The slot is cleared before the call, so a callback that opens another popup with its
			// own callback keeps the new one.
			Action<string> call = callback;
			callback = null;
			call("Success");
		}
		StartCoroutine(WaitForDestroy());
	}
	
	private IEnumerator WaitForDestroy()
	{
		yield return new WaitForSeconds(0.5f);
		Destroy(this.gameObject);
	}
}
