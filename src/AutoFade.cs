/*
 * Runs a level change as one coroutine on an object kept across loads. The alpha of color rises
 * from 0 to 1 over fadeOutTime and the level loads. The alpha then falls back to 0 over
 * fadeInTime, and the object destroys itself. With fadeOutTime 2, the alpha is 0.25 at t = 0.5.
 */
using UnityEngine;
using System.Collections;

public class AutoFade : MonoBehaviour
{
	public Color color;
	static AutoFade current;

	public static void LoadLevel(string levelName, float fadeOutTime, float fadeInTime, Color color)
	{
		// While a fade runs, later calls return without effect. Only the end of Fade clears
		// current, which lets a new fade start.
		if (current != null) {
			return;
		}
		GameObject go = new GameObject("AutoFade");
		DontDestroyOnLoad(go);
		current = go.AddComponent<AutoFade>();
		current.color = color;
		current.StartCoroutine(current.Fade(levelName, fadeOutTime, fadeInTime));
	}

	IEnumerator Fade(string levelName, float fadeOutTime, float fadeInTime)
	{
		for (float t = 0; t < fadeOutTime; t += Time.deltaTime) {
			color.a = t / fadeOutTime;
			yield return null;
		}
		color.a = 1;
		Application.LoadLevel(levelName);
		yield return null;
		for (float t = 0; t < fadeInTime; t += Time.deltaTime) {
			color.a = 1 - t / fadeInTime;
			yield return null;
		}
		color.a = 0;
		current = null;
		Destroy(gameObject);
	}
}
