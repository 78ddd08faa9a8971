/*
 * Tutorial enemy with 1 health and no attack power. While isPaused is set, it freezes its animator
 * and spawns one tap marker. Clearing isPaused removes the marker and resumes the base movement.
 * Dying skips score, LSP and sound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyTutorial : EnemyBase {

	public bool isPaused;
	public GameObject tapMePrefab;

	private bool canTap;
	private GameObject tapMe;

	public override void Start () {
		base.Start();
		m_health = 1;
		m_power = 0;
	}

	public override void FixedUpdate () {

		if(isPaused)
		{
			anim.speed = 0;
			
			// canTap keeps a paused enemy from spawning a second marker. Die sets it so none
			// appears afterward.
			if(!canTap)
			{
				tapMe = (GameObject)Instantiate(
					tapMePrefab,
					transform.position,
					Quaternion.identity);

				canTap = true;
			}
		}
		else
		{
			anim.speed = 1;


			if(tapMe != null)
			{
				Destroy(tapMe.gameObject);
			}

			if(ScoreSystem.isEnd) {
				return;
			}
			
			if(GlobalVaribles.isNetworkMode) {
				if(!GlobalVaribles.isNetworkGameStarted) {
					return;
				}
			}
			
			BlowAway();
			KnockBack();
			
			if (isDie) {
				return;
			}
			
			if(anim.GetCurrentAnimatorStateInfo(0).IsName("walk")) 
			{
				Walk();
			}
		}
	}

	public override IEnumerator Die() 
	{		
		isDie = true;
		canTap = true;
		anim.speed = 1;
		// Unpausing during death lets the death animation and blow-away play.
		isPaused = false;
		blowAwayForce = 100;
		anim.SetInteger("ActionStage", 2);
		ClearAttachedArrow();
		yield return new WaitForSeconds(2.0f);
		Destroy(this.gameObject);
	}
}
