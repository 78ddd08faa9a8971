/*
 * Jitters the main camera's local x and y by up to amount each frame for duration seconds, then
 * puts it back. Shake adds the component to the camera on first use.
 */
using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour
{
	public float duration = 0.5f;
	public float amount = 0.2f;
	bool isShaking;

	public static void Shake()
	{
		Camera cam = Camera.main;
		if (cam == null) {
			return;
		}
		CameraShake shake = cam.gameObject.GetComponent<CameraShake>();
		if (shake == null) {
			shake = cam.gameObject.AddComponent<CameraShake>();
		}
		// Without this check, a second shake would take the already displaced position as its
		// origin and leave the camera offset.
		if (!shake.isShaking) {
			shake.StartCoroutine(shake.DoShake());
		}
	}

	IEnumerator DoShake()
	{
		isShaking = true;
		Vector3 origin = transform.localPosition;
		float timer = duration;
		while (timer > 0) {
			transform.localPosition = origin + new Vector3(Random.Range(-amount, amount), Random.Range(-amount, amount), 0);
			timer -= Time.deltaTime;
			yield return null;
		}
		transform.localPosition = origin;
		isShaking = false;
	}
}
