/*
 * Thrown star built on ArrowBaseHit, with a lighter knockback of 50 for both body and head hits.
 * Start takes shootPoint from the object tagged ShootPoint1, except for team Player1, which uses
 * ShootPoint2. Once a physics step ends with hit set, the star is handed straight to
 * ObjectPoolController.Destroy instead of waiting.
 */
using UnityEngine;
using System.Collections;

public class NinjaStar : ArrowBaseHit  
{
	public SpriteRenderer renderer;

	// Use this for initialization
	void Start () 
    {
        if(team != Team.Player1)
        {
            GameObject shootPointObj = GameObject.FindGameObjectWithTag("ShootPoint1");
            shootPoint = new Vector2(shootPointObj.transform.position.x , shootPointObj.transform.position.y);
        }
        else
        {
            GameObject shootPointObj = GameObject.FindGameObjectWithTag("ShootPoint2");
            shootPoint = new Vector2(shootPointObj.transform.position.x, shootPointObj.transform.position.y);
        }

	}

	public override void FixedUpdate ()
	{
		base.FixedUpdate();
		if(hit)
		{
			DisappearAtOnce();
		}
	}

	protected override void LaunchDamage(EnemyBase enemy) {
		enemy.GetHitWithKnockBack(dmg, 50);
	}

	protected override void HeadShot(EnemyBase enemy) {
		enemy.GetHeadShotWithKnockBack(dmg*2, 50);
	}

	IEnumerator ShowAfterSec()
	{
		yield return new WaitForSeconds(0.05f);
		renderer.color = new Color(1,1,1,1);
	}

	void DisappearAtOnce()
	{
		ObjectPoolController.Destroy(gameObject);
	}

	/// <summary>
	/// This only waits one frame and removes nothing; removal is left to DisappearAtOnce.
	/// </summary>
	protected override IEnumerator Disappear() {
		yield return new WaitForEndOfFrame();
	}
	
}
