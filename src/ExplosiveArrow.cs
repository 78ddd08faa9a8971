/*
 * Arrow variant that hides its sprite on an enemy hit and deals the usual or headshot damage. It
 * then activates the explosion object and destroys itself 0.6 seconds later.
 */
using UnityEngine;
using System.Collections;

public class ExplosiveArrow : ArrowBase {
	public GameObject explosion;

	public override void OnTriggerEnter2D(Collider2D other) {
		if(hit) return;
		if(other.gameObject.tag == targetName) {
			bool headShotHit = false;
			EnemyBase enemy;
			if(other.gameObject.name == "Head") {
				headShotHit = true;
				enemy = other.transform.parent.gameObject.GetComponent<EnemyBase>();			
			}
			else {
				enemy = other.gameObject.GetComponent<EnemyBase>();			
			}

			if(enemy != null && team == enemy.team) {
				return;
			}

			hit = true;
			
			SpriteRenderer spRend = gameObject.GetComponent<SpriteRenderer>();
			// Only the sprite is hidden; the object stays until Explode destroys it.
			spRend.enabled = false;

			if(!headShotHit) {
				LaunchDamage(enemy);
			}
			else {
				HeadShot(enemy);
			}

			StartCoroutine(Explode());
		}
		if(other.gameObject.tag == "Ground") {
			// Ground hits use the base two-second Disappear and no explosion.
			hit = true;
			StartCoroutine (Disappear());
	}
	}

	IEnumerator Explode() {
		explosion.SetActive(true);
		yield return new WaitForSeconds(0.6f);
		Destroy(gameObject);	
	}
}
