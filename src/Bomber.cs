/*
 * Drives a walking enemy that, after a fuse scaled by its speed, doubles its pace, switches to its
 * attack animation and explodes. FixedUpdate moves it only while the animator is in the walk or
 * run state, and starts Explosion on every tick the animator is in the attack state. The
 * isExploded flag turns the repeated starts into no-ops, so the camera shakes once and the object
 * is destroyed once.
 */
using UnityEngine;
using System.Collections;

public class Bomber : EnemyBase {
	private float timeLeftBeforeAttack;
	private bool isExploded = false;

	public override void Start() {
		base.Start ();
		isExploded = false;
		if (!GlobalVaribles.isNetworkMode) {
			// With m_speed 4 the fuse is 7 s offline and 10.5 s in network mode.
			timeLeftBeforeAttack = 28 / m_speed;
		} else {
			timeLeftBeforeAttack = 42 / m_speed;
		}
	}

	public override void FixedUpdate () {
		if (ScoreSystem.isEnd) {
			return;
		}
		if (GlobalVaribles.isNetworkMode && !GlobalVaribles.isNetworkGameStarted) {
			return;
		}
		BlowAway ();
		KnockBack ();
		if (isDie) {
			return;
		}

		if (anim.GetCurrentAnimatorStateInfo (0).IsName("walk") || anim.GetCurrentAnimatorStateInfo (0).IsName("run")) {
			Walk ();
		}

		timeLeftBeforeAttack -= Time.fixedDeltaTime;
		if (isDie) {
			return;
		}

		if (anim.GetCurrentAnimatorStateInfo(0).IsName("attack")) {
			StartCoroutine (Explosion ());
		}
	}

	public override void Walk() {
		float deltaY = 0f;
		if (checkPointIndex == 2) {
			float deltaHeight = Random.Range (-0.5f, 4f);
			// At checkpoint 2 it sinks each step by 1% of its height plus a random offset; y 6
			// with offset 2 gives 0.08.
			deltaY = 0.01f * (transform.position.y + deltaHeight);
		}
		float speedMultiplier = timeLeftBeforeAttack < 0f ? 2f : 1f;
		transform.position = new Vector3(
			transform.position.x + m_dir * m_speed * speedMultiplier / 100,
			transform.position.y - deltaY,
			transform.position.z
		);
		if (timeLeftBeforeAttack < 0) {
			anim.SetInteger ("ActionStage", 11);
		}
	}

	IEnumerator Explosion() {
		if (!isExploded) {
			isExploded = true;
			CameraShake.Shake ();
			yield return new WaitForSeconds (2f);
			Destroy (gameObject);
		}
	}

	public override IEnumerator Die() {
		isDie = true;
		transform.position += new Vector3 (1f, 0f, 0f);
		blowAwayForce = 100f;
		anim.SetInteger ("ActionStage", 2);
		ClearAttachedArrow ();
		// Only kills of a bomber from an opposing team add score.
		if (team != GlobalVaribles.team) {
			gameplaySystem.AddScore (AES.encryptStringAES ("" + scoreKilled));
		}
		SetLSPifKilled ();
		yield return new WaitForSeconds (2f);
		Destroy (gameObject);
	}

	protected override void SubLSP () {
		ScoreSystem.SubLSP (8);
	}
}
