/*
 * Flies a 2D projectile by hand: Shoot sets its velocity, and each FixedUpdate applies gravity,
 * turns the sprite along the flight and moves it. A trigger hit on the target tag damages an enemy
 * of another team, with headshots doubled. That hit, or touching Ground, sets the shared hit flag,
 * which freezes flight, blocks further hits and starts a two-second removal.
 */
using UnityEngine;
using System.Collections;

public class ArrowBase : MonoBehaviour 
{
	public int dmg;
	public Team team;
	public Sprite normalTex;
	public Sprite hitTex;

	public float drag = 0.01f;
	public float rotateFactor = 5;
	public string targetName = "EnemyTag";

	protected Vector2 velocity;  

	protected float gravityFactor;
	/// <summary>
	/// With gravityFactor 2 from Start, each step takes 2 × 4.905 = 9.81 units per second off the
	/// vertical speed.
	/// </summary>
	private static Vector2 gravity = 0.5f * Vector2.up * 9.81f;

	public bool hit = false;

	// Use this for initialization
	public virtual void Start () 
	{
		gravityFactor = 2;
	}

	public virtual void FixedUpdate () 
	{
		if(hit) return;
		velocity -= gravityFactor * gravity * Time.deltaTime;
		
		Vector3 direction = new Vector3(velocity.x , velocity.y, 0) * Time.deltaTime;

		// The angle is acos in radians, from 0 to π/2, then scaled by 45 and signed by quadrant;
		// velocity (1, 1) gives 0.785 × 45 ≈ 35.3.
		float angle = Mathf.Acos(Mathf.Abs(velocity.x) / velocity.magnitude);

		if(velocity.y < 0 && velocity.x > 0) {
			angle = -45 * angle ;
		}
		else if(velocity.y > 0 && velocity.x > 0) {
			angle = 45 * angle ;
		}
		else if(velocity.y > 0 && velocity.x < 0) {
			angle = -45 * angle;
		}
		else {
			angle = 45 * angle;
		}

		transform.eulerAngles = new Vector3(0,0,angle); 
		transform.position += 1.5f * direction;

		if (transform.position.y < -15) {			
			Destroy(gameObject);	
		}

	}

	public virtual void Shoot(Vector2 force)
	{
		// The force is reversed and scaled, so (-500, -200) gives velocity (5, 2).
		velocity = -0.01f * force;
	}
	public virtual void OnTriggerEnter2D(Collider2D other) {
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

			// Same-team hits return before hit is set, so the arrow flies on.
			if(enemy != null && team == enemy.team) {
				return;
			}

			hit = true;
			SpriteRenderer head = gameObject.GetComponent<SpriteRenderer>();
				if (hitTex)
					head.sprite = hitTex;

			// With a hit sprite, the arrow is parented to the struck body so it moves with that
			// enemy.
			if (hitTex) {	
				if (headShotHit) {
					transform.parent = other.transform.parent.transform;
				}
				else {
					transform.parent = other.transform;
				}
				transform.eulerAngles = new Vector3 (transform.eulerAngles.x, transform.eulerAngles.y, -1 * (360 - transform.eulerAngles.z));
				transform.localScale = new Vector3(0.7f,0.4f,1);
			}
			StartCoroutine (Disappear());
			
			if(!headShotHit) {
				LaunchDamage(enemy);
			}
			else {
				HeadShot(enemy);
			}
		}
		if(other.gameObject.tag == "Ground") {
			hit = true;
			StartCoroutine (Disappear());
		}
	}

	public void QuickClear() {
		if (normalTex != null) {
			SpriteRenderer head = gameObject.GetComponent<SpriteRenderer>();
			head.sprite = normalTex;
		}
		Destroy(gameObject);
	}

	protected virtual void LaunchDamage(EnemyBase enemy) {
		enemy.GetHitWithKnockBack(dmg, 150);
	}
	protected virtual void HeadShot(EnemyBase enemy) {
		if (gameObject.tag == "Cross"){
 			enemy.GetHeadShotWithKnockBack(dmg*2, 300);
 			Debug.Log ("Cross");
		}
 		else
 			enemy.GetHeadShotWithKnockBack(dmg*2, 150);
	}

	/// <summary>
	/// Puts normalTex back before destroying the object two seconds after the hit.
	/// </summary>
	protected virtual IEnumerator Disappear()
	{
		yield return new WaitForSeconds(2);
		if (normalTex != null) {
			SpriteRenderer head = gameObject.GetComponent<SpriteRenderer>();
			head.sprite = normalTex;
		}
		Destroy(gameObject);	
	}
}
