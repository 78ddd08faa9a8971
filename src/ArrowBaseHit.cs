/*
 * Moves a fired arrow each physics step along a fixed velocity aimed at a target point, tilts it
 * to follow its direction of travel, and resolves what it touches. ShootPoint sets the launch
 * point and destination and hands a force to Shoot, which turns it into the velocity that
 * FixedUpdate uses. Once the hit flag is set, by reaching the destination or by striking an enemy,
 * FixedUpdate stops moving it. The trigger callbacks spawn hit effects, attach the arrow to its
 * target and apply normal or head-shot damage.
 */
using System;
using UnityEngine;
public class ArrowBaseHit : ArrowBase
{
	/// <summary>
	/// Start reads the launch position from a tagged scene object, but ShootPoint overwrites it
	/// with a fixed position before the direction is computed.
	/// </summary>
	protected Vector2 shootPoint;
	public GameObject hitEffectPrefab;
	/// <summary>
	/// Found in Start and used only by CriticalShot to grant energy; a null value is tolerated
	/// there.
	/// </summary>
	private PlayerBaseHit player;
	/// <summary>
	/// Target point given to ShootPoint; while isGround is true, flight ends within 1 unit of it.
	/// </summary>
	protected Vector2 destination;
	public bool isGround = true;

	public override void Start()
	{
		// Any team other than Player1 reads the ShootPoint1 marker; only the Player1 branch
		// tolerates a missing marker.
		if (this.team != Team.Player1) {
			GameObject shootPointObj = GameObject.FindGameObjectWithTag ("ShootPoint1");
			shootPoint = new Vector2 (shootPointObj.transform.position.x, shootPointObj.transform.position.y);
		} else {
			GameObject shootPointObj = GameObject.FindGameObjectWithTag ("ShootPoint2");
			if(shootPointObj!=null)
				shootPoint = new Vector2 (shootPointObj.transform.position.x, shootPointObj.transform.position.y);
		}

		player = GameObject.FindGameObjectWithTag ("PlayerTag").GetComponent<PlayerBaseHit> ();
	}

	public override void FixedUpdate()
	{
		// After a hit the arrow neither moves nor rotates, so an arrow parented to a target stays
		// where it struck.
		if (this.hit) return;

		//Ground Bullet
		if (isGround) {
			float distance = (destination - new Vector2 (transform.position.x, transform.position.y)).magnitude;

			// Arriving within 1 unit of the destination ends flight without striking an enemy, and
			// reports false to the combo hit count.
			if (distance < 1.0f) {
				hit = true;
				GlobalVaribles.SetComboHitCountHit(false);
			}
		}

		//Rotation
		Vector3 force = new Vector3(velocity.x, velocity.y, 0)*1.5f*Time.deltaTime;
		// Acos of |vx| / |v| is the angle from horizontal, between 0 and π/2 radians. The branches
		// give it a sign, negative when descending to the right or ascending to the left and
		// positive otherwise, and scale it by 45.
		float angle = Mathf.Acos(Mathf.Abs(velocity.x) / velocity.magnitude);
		if (velocity.y < 0 && velocity.x > 0)
		{
			angle = -45f * angle;
		}
		else if (velocity.y > 0 && velocity.x > 0)
		{
			angle = 45f * angle;
		}
		else if (velocity.y > 0 && velocity.x < 0)
		{
			angle = -45f * angle;
		}
		else
		{
			angle = 45f * angle;
		}
		transform.eulerAngles = new Vector3(0, 0, angle);

		// The move per physics step is 1.5 × 1.5 × velocity × deltaTime, so a velocity of length
		// 10 covers 22.5 units per second.
		transform.position += 1.5f * force;

		// An arrow that falls below y = -15 is destroyed; when a normal texture is set, the sprite
		// is reset to it first.
		if (transform.position.y < -15.0f) {
			if(this.normalTex != null)
			{
				SpriteRenderer sr = gameObject.GetComponent<SpriteRenderer>();
				sr.sprite = this.normalTex;
			}
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	/// <summary>
	/// Launches from a fixed point on the left, or from the mirrored point on the right when
	/// isNetwork is true. For example, an endPoint straight to the right gives direction (1, 0) and
	/// force (-500, 0), and Shoot turns that into velocity (10, 0), so the speed is always 10.
	/// </summary>
	public void ShootPoint(Vector2 endPoint, bool isNetwork) {
		if (!isNetwork) {
			this.shootPoint = new Vector2 (-11.98232f, 0.3618698f);
		} else {
			this.shootPoint = new Vector2 (11.98232f, 0.3618698f);
		}

		Vector2 force = 500f * -1 * (endPoint - shootPoint).normalized;
		this.destination = endPoint;
		this.Shoot(force);
	}

	public override void Shoot(Vector2 force)
	{
		// The negative factor undoes the sign flip in ShootPoint, so a force of -500·d becomes a
		// velocity of 10·d.
		velocity = -0.02f * force;
	}

	public override void OnTriggerEnter2D(Collider2D other)
	{
		if (hit) return;

		if (other.gameObject.tag == this.targetName) {
			bool isHeadShot = false;
			EnemyBase enemy;
			// A child collider named Head marks a head shot, and the EnemyBase is taken from its
			// parent.
			if (other.gameObject.name == "Head") {
				isHeadShot = true;
				enemy = other.transform.parent.gameObject.GetComponent<EnemyBase>();
				if(team != enemy.team)
					CriticalShot(other.gameObject);
			} else {
				enemy = other.gameObject.GetComponent<EnemyBase>();
				if(team != enemy.team)
					NormalShot (other.gameObject);
			}
			// A member of the arrow's own team is ignored without setting hit, so the arrow keeps
			// flying through it.
			if(enemy != null && team == enemy.team) return;

			hit = true;
			SpriteRenderer sr = gameObject.GetComponent<SpriteRenderer>();
			if(this.hitTex)
				sr.sprite = this.hitTex;

			// With a hit texture the arrow is parented to the target, or to the enemy root for a
			// head shot, so that it moves with it, and it is shrunk to 0.7 by 0.4.
			if(this.hitTex){
				if(isHeadShot)				
					transform.parent = other.transform.parent.transform;
				else
					transform.parent = other.transform;
				// z − 360 gives the same orientation as z, written as a negative angle.
				transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, -1*(360-transform.eulerAngles.z));
				transform.localScale = new Vector3(0.7f,0.4f,1f);
			}

			if(isHeadShot == false){
				this.LaunchDamage(enemy);
			}else
				this.HeadShot(enemy);
		}

		if (other.gameObject.tag == "Ground") {
			isGround = true;
			StartCoroutine(Disappear());
		}
	}

	/// <summary>
	/// Leaving the ground clears isGround, which turns off the destination check in FixedUpdate,
	/// and also starts Disappear.
	/// </summary>
	public void OnTriggerExit2D(Collider2D other)
	{
		if(other.gameObject.tag == "Ground") {
			isGround = false;
			StartCoroutine(Disappear());
		}
	}

	/// <summary>
	/// Spawns the hit effect at half scale at the struck object's position. CriticalShot is the
	/// full-scale variant that also gives the player 2 energy.
	/// </summary>
	protected void NormalShot(GameObject parent) {
		GameObject hitEffect = (GameObject) Instantiate(this.hitEffectPrefab);
		Vector3 scatterPos = new Vector3(parent.transform.position.x + UnityEngine.Random.Range(-0.2f, 0.2f), parent.transform.position.y + UnityEngine.Random.Range(-0.2f, 0.2f), parent.transform.position.z);
		hitEffect.transform.position = parent.transform.position;
		hitEffect.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
	}

		protected void CriticalShot(GameObject parent) {
		GameObject hitEffect = (GameObject) Instantiate(this.hitEffectPrefab);
		Vector3 scatterPos = new Vector3(parent.transform.position.x + UnityEngine.Random.Range(-0.3f, 0.3f), parent.transform.position.y + UnityEngine.Random.Range(-0.3f, 0.3f), parent.transform.position.z);
		hitEffect.transform.position = parent.transform.position;
		hitEffect.transform.localScale = new Vector3(1f, 1f, 1f);

		if(player!=null)
			player.m_Energy += 2;
	}
}
