/*
 * Drops a pin from distance units above its resting place, starting after index times a fifth of
 * duration; with duration 0.5, index 3 waits 0.3 seconds and lands 0.5 seconds later.
 * Vector3.Slerp clamps the ratio, so the pin stays at its end position afterwards.
 */
using UnityEngine;

public class UIPinDropAnim : MonoBehaviour
{
	
	public float distance = 800;
	public float duration = 0.5f;
	public int index;
	Vector3 endPos;
	Vector3 startPos;
	// Use this for initialization
	void Start ()
	{
		endPos = transform.localPosition;
		startPos = endPos + new Vector3(0, distance, 0);
	}
	
	// Update is called once per frame
	void Update ()
	{
		float currentRunTime = Time.timeSinceLevelLoad - index * 0.2f * duration;
		if (Time.timeSinceLevelLoad - index * 0.2f * duration <= 0) {
			currentRunTime = 0;
		}
		float ratio = currentRunTime / duration;
		transform.localPosition = Vector3.Slerp(startPos, endPos, ratio);
	}
}
