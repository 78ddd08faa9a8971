/*
 * Flying enemy that bobs along a cosine wave and, once dead, sinks toward its spawn height instead
 * of being blown away. Its id's last digit picks the lane and phase, so neighbouring flyers move
 * apart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Flyer : EnemyBase {

	private float turbulenceAmount;
	bool isReversed;
	public GameObject balloonPrefab;

	private float startY = 1.6f;

	public override void Start () {	
		base.Start();	
		transform.position = new Vector3(10.0f, startY, 0.0f);

		if(GlobalVaribles.isNetworkMode)
		{
			if(team == GlobalVaribles.team)
			{
				transform.position = new Vector3(-10.0f, startY, 0.0f);
			}
			else
			{
				transform.position = new Vector3(10.0f, startY, 0.0f);
			}
		}

		// The id must end in a digit. An odd digit raises the lane to 2.6 and inverts the bob.
		int idx = int.Parse(id.Substring(id.Length - 1, 1));

		if(idx % 2 == 1)
		{
			startY = 2.6f;
			isReversed = true;
		}
	}
	
	public override void FixedUpdate () 
	{
		if(ScoreSystem.isEnd) {
			return;
		}
		
		if(GlobalVaribles.isNetworkMode) {
			if(!GlobalVaribles.isNetworkGameStarted) {
				return;
			}
		}
		
		KnockBack();
		
		if (isDie) {
			FallDown();
			return;
		}
		
		if(anim.GetCurrentAnimatorStateInfo(0).IsName("walk")) 
		{
			Walk();
		}
	}
	
	public virtual void Walk () 
	{
		// The height swings ±1 around startY with period π seconds. Reversed flyers move opposite
		// to the others.
		turbulenceAmount = 1f * Mathf.Cos(2 * Time.time);
		if(isReversed) {
			turbulenceAmount *= -1.0f;
		}
		
		transform.position = new Vector3(transform.position.x + m_dir * m_speed / 100f, startY + turbulenceAmount, transform.position.z);
	}

	/// <summary>
	/// Spawns a balloon object at the death spot instead of playing a death sound.
	/// </summary>
	public override IEnumerator Die() 
	{		
		isDie = true;
		anim.SetInteger("ActionStage", 2);
		ClearAttachedArrow();
		
		if(team != GlobalVaribles.team) {		
			gameplaySystem.AddScore(AES.encryptStringAES("" + scoreKilled));
		}
		
		SetLSPifKilled();
		this.Balloon();
		yield return new WaitForSeconds(2.0f);
		Destroy(this.gameObject);
	}

	private void Balloon()
	{
		GameObject go = (GameObject)Instantiate(balloonPrefab);
		go.transform.position = this.transform.position;
	}

	private void FallDown()
	{
		float dampingRatio;
		// The step is 1 divided by the distance to bornPos.y, with a minimum distance of 0.5. A
		// distance of 2 gives a 0.5 step; 0.4 gives a 2 step, clamped to bornPos.y. bornPos is
		// recorded in base Start before the flyer is moved.
		dampingRatio = Mathf.Abs(bornPos.y - transform.position.y) < 0.5f ? 0.5f : Mathf.Abs(bornPos.y - transform.position.y);
		float fallDownAmount = 1f/dampingRatio;
		float targetY = transform.position.y - fallDownAmount;
		
		if(targetY < bornPos.y)
		{
			targetY = bornPos.y;
		}
		
		transform.position = new Vector3(transform.position.x, targetY, transform.position.z);
	}

	protected override void SubLSP() 
	{
		ScoreSystem.SubLSP(9);
	}
}
