/*
 * Turns a one-finger drag into an attack. A touch beginning starts charging at 0, moving sets the
 * charge to the drag length over fullDrag clamped to 0..1, and lifting launches with the drag
 * vector unless time is paused.
 */
using UnityEngine;

public class SwipeTool : MonoBehaviour
{
	public PlayerBase player;
	public float fullDrag = 300f;

	Vector2 startPos;
	bool isSwiping;

	void Update()
	{
		if (Input.touchCount != 1) {
			return;
		}
		Touch touch = Input.touches[0];
		Vector2 drag = touch.position - startPos;

		if (touch.phase == TouchPhase.Began) {
			startPos = touch.position;
			isSwiping = true;
			player.AttackBegin(0);
		}
		else if (touch.phase == TouchPhase.Moved && isSwiping) {
			player.AttackBegin(Mathf.Clamp01(drag.magnitude / fullDrag));
		}
		else if (touch.phase == TouchPhase.Ended && isSwiping) {
			isSwiping = false;
			if (Time.timeScale == 0) {
				return;
			}
			player.AttackLaunch(drag, -1);
		}
	}
}
