/*
 * Drives an enemy that digs underground, tunnels forward, resurfaces and then attacks a tower
 * whose tag depends on its team. FixedUpdate counts down skillCoolDown and calls Skill, which sets
 * isBurrowing. While isBurrowing is set, each tick runs Burrow through timed phases keyed on
 * burrowTimer. Touching the target tower while underground switches Burrow into a one-second
 * correction that lifts the enemy to bornPos.y before it attacks.
 */
using UnityEngine;
using System.Collections;

public class Burrower : EnemyBase {
	public float burrowLength = 3f;
	private float burrowTimer;
	private bool isBurrowing = false;
	private float burrowY;
	private float correctDuration = 1f;
	private bool correctPos = false;
	private Vector3 digOutPos;

	public override void Start() {
		base.Start ();
		// A z of -4 lasts through every later move, because each position write copies z.
		transform.position = new Vector3(transform.position.x, transform.position.y, -4f);
		burrowTimer = 0f;
		if (!GlobalVaribles.isNetworkMode) {
			burrowLength = Random.Range (3f, 6f);
		}
	}

	public override void FixedUpdate() {
		if (ScoreSystem.isEnd) {
			return;
		}
		base.FixedUpdate ();
		if (isDie) {
			return;
		}

		if (isBurrowing) {
			Burrow ();
		}

		skillCoolDown -= Time.deltaTime;
		if (skillCoolDown <= 0f && !startAttack && !isDie) {
			// Steps back one unit against its facing before diving; the normal resurface shifts
			// half a unit back the other way.
			transform.position = new Vector3 (transform.position.x - transform.localScale.x * 1f, transform.position.y, transform.position.z);
			Skill ();
		}

		// burrowTimer is zero only before a burrow or after one ends, so no attack starts
		// mid-burrow.
		if (startAttack &&  burrowTimer == 0f && !isDie) {
			isBurrowing = false;
			string targetTag = "Tower1";
			if (GlobalVaribles.isNetworkMode) {
				targetTag = (team == Team.Player1) ? "Tower2" : "Tower1";
			}
			Attack (targetTag);
		}
	}

	private void Burrow() {
		if (correctPos) {
			correctDuration -= Time.deltaTime;
			// As correctDuration falls from 1, the factor 1.2*(1-correctDuration) reaches 1 after
			// about 0.83 s, so y holds at bornPos.y for the rest of the second.
			float posy = Mathf.Lerp (burrowY, bornPos.y, 1.2f * (1 - correctDuration));
			transform.position = new Vector3 (digOutPos.x + transform.localScale.x * 0.5f, posy, transform.position.z);
			anim.SetInteger ("ActionStage", 11);
			if (correctDuration <= 0f) {
				correctPos = false;
				burrowTimer = 0f;
				isBurrowing = false;
				startAttack = true;

				transform.position = new Vector3 (transform.position.x, transform.position.y, transform.position.z);
				Debug.Log ("correctDurationcorrectDurationcorrectDuration");
			}
			return;
		}
		burrowTimer += Time.deltaTime;
		// With burrowLength 4: from 0 to 2 s it sinks 0.4*m_speed/60 per tick, from 2 to 4 s it
		// tunnels m_speed/45 per tick while recording burrowY, from 4 to 5.5 s it rises, and then
		// everything resets.
		if (burrowTimer < 2f) {
			transform.position = new Vector3 (transform.position.x, transform.position.y + -0.4f * m_speed / 60 , transform.position.z);
		} else if (burrowTimer > 2f && burrowTimer < burrowLength) {
			burrowY = transform.position.y;
			transform.position = new Vector3 (transform.position.x + m_dir * m_speed / 45, transform.position.y, transform.position.z);
		} else if (burrowTimer < burrowLength + 1.5f) {
			// Lerp clamps the factor 1.2 * (burrowTimer - burrowLength) to 0..1, so the surface is
			// reached about 0.83 s into the rise.
			float posy = Mathf.Lerp (burrowY, bornPos.y, 1.2f * (burrowTimer - burrowLength));
			transform.position = new Vector3 (transform.position.x, posy, transform.position.z);
			anim.SetInteger ("ActionStage", 11);
		} else {
			burrowTimer = 0f;
			isBurrowing = false;
			anim.SetInteger ("ActionStage", 0);
			transform.position = new Vector3 (transform.position.x - transform.localScale.x * 0.5f, transform.position.y, transform.position.z);
		}
	}

	public override void GetHit(int dmg) {
		// Hits are ignored between 1 and 2 s into a burrow, while the enemy is sunk but not yet
		// tunnelling.
		if (isBurrowing && (burrowTimer > 1f && burrowTimer < 2f)) {
			return;
		}
		base.GetHit (dmg);
	}

	public void Skill() {
		isBurrowing = true;
		anim.SetInteger ("ActionStage", 3);
		skillCoolDown = 10f;
	}

	public void OnTriggerEnter2D(Collider2D other) {
		if (ScoreSystem.isEnd) {
			return;
		}
		string targetTag = "Tower1";
		if (GlobalVaribles.isNetworkMode) {
			targetTag = (team == Team.Player1) ? "Tower2" : "Tower1";
		}
		if (other.gameObject.tag == targetTag) {
			if (isBurrowing) {
				startAttack = true;
				// Jumping burrowTimer to burrowLength and setting correctPos makes Burrow
				// resurface at digOutPos instead of finishing the tunnel.
				burrowTimer = burrowLength;
				correctPos = true;
				digOutPos = transform.position;
			} else {
				isBurrowing = false;
				startAttack = true;
			}
		}
	}

	public override void OnTriggerStay2D(Collider2D other) {
		string targetTag = "Tower1";
		if (GlobalVaribles.isNetworkMode) {
			targetTag = (team == Team.Player1) ? "Tower2" : "Tower1";
		}
		if (other.gameObject.tag == targetTag) {
			if (!isBurrowing) {
				Attack (targetTag);
			}
		}
	}

	public override IEnumerator Die() {
		isDie = true;
		transform.position += new Vector3 (1f, 0f, 0f);
		// Snaps y back to the spawn height, so a kill made underground plays its death at the
		// surface.
		transform.position = new Vector3(transform.position.x, bornPos.y, transform.position.z);
		anim.SetInteger ("ActionStage", 2);
		ClearAttachedArrow ();
		if (team != GlobalVaribles.team) {
			gameplaySystem.AddScore (AES.encryptStringAES ("" + scoreKilled));
		}
		SetLSPifKilled ();
		yield return new WaitForSeconds (2f);
		Destroy (gameObject);
	}

	protected override void SubLSP () {
		ScoreSystem.SubLSP (3);
	}
}
