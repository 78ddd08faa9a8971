/*
 * Drives one lane unit from spawn to death. Start scales its stats by level, stage and difficulty,
 * faces it along m_dir and finds the tower health bars and the network handler. Each FixedUpdate
 * decays blow-away and knockback pushes and walks only while the animator is in "walk". Tower
 * contact in OnTriggerStay2D attacks on a cooldown. The GetHit variants lower health and, on a
 * killing blow, start the Die coroutine, which scores, plays the death sound and destroys the
 * object after two seconds.
 */
using UnityEngine;
using System.Collections;
using System;

public class EnemyBase : MonoBehaviour {
	public string id;
	/// <summary>
	/// Scaled in SetHPnAttack during Start, then lowered by the GetHit variants and clamped at
	/// zero.
	/// </summary>
	public int m_health;
	public int m_speed;
	public int m_power;
	/// <summary>
	/// Horizontal heading, +1 or -1. It sets the sprite's flip in Start and the sign of walk,
	/// blow-away and knockback movement.
	/// </summary>
	public int m_dir;
	public float m_attackCoolDown;
	public float skillCoolDown = 2f;

	public Vector3 bornPos;
	public Team team;

	public GameObject headShotPrefab;
	public GameObject killMSGPrefab;
	
	public int scoreKilled;

	protected GamePlaySystem gameplaySystem;
	protected Animator anim;
	protected HealthBar healthBar;
	protected bool isDie;
	protected bool startAttack;
	protected bool isNewShit;
	/// <summary>
	/// Counts CheckPoint triggers entered; Walk adds vertical drift only while it equals 2.
	/// </summary>
	protected int checkPointIndex;
	
	public float blowAwayForce;
	public float knockbackForce;

	private HealthBar bar1;
	private HealthBar bar2;
	/// <summary>
	/// Starts at 0, so the first CanDoDamage call deals damage at once.
	/// </summary>
	private float attackTimer;

	private NetworkHandler netHandler;

	public virtual void Start () {
		anim = gameObject.GetComponent<Animator>();
		healthBar = gameObject.GetComponent<HealthBar>();

		SetHPnAttack();

		healthBar.m_Max = m_health;
		healthBar.m_Current = m_health;
		
		bornPos = transform.position;
		startAttack = false;

		attackTimer = 0f;

		// The x scale becomes -m_dir times its magnitude, so m_dir = 1 gives a negative (mirrored)
		// x scale.
		transform.localScale = new Vector3(
			-1 * m_dir * Mathf.Abs(transform.localScale.x),
			transform.localScale.y,
			transform.localScale.z);
		
		bar1 = GameObject.FindGameObjectWithTag("Tower1").GetComponent<HealthBar>();
		bar2 = GameObject.FindGameObjectWithTag("Tower2").GetComponent<HealthBar>();

		if(GlobalVaribles.isNetworkMode)
		{
			netHandler = GameObject.FindGameObjectWithTag("NetworkHandler").GetComponent<NetworkHandler>();
		}

		GameObject gameplayGO = GameObject.Find("GamePlay");
		if(gameplayGO)
		{
			gameplaySystem = gameplayGO.GetComponent<GamePlaySystem>();
		}
	}

	private void SetHPnAttack()
	{
		// Example: level 2, stage 3 gives 1 + 0.15 * (1 * 3 + 3) = 1.9. Network mode replaces it
		// with 2.
		float factor = 1 + 0.15f * ((GlobalVaribles.level2Play-1)*3 + GlobalVaribles.stage2Play);
		int idx = 0;

		// The table index comes from the exact prefab clone name; any other name keeps index 0.
		if(this.gameObject.name == "Orc(Clone)") {
			idx = 0;
		}
		if(this.gameObject.name == "Burrower(Clone)") {
			idx = 1;
		}
		if(this.gameObject.name == "bomber(Clone)") {
			idx = 2;
		}
		if(this.gameObject.name == "flyer(Clone)") {
			idx = 3; 
		}

		if(GlobalVaribles.isNetworkMode) {
			factor = 2f;
		}

		Debug.Log("iiii:" + idx);

		int dIdx = GlobalVaribles.difficulty - 1;
		if(dIdx < 0) {
			dIdx = 0;
		}

		// Difficulty 1 or lower sets health to 1. Any higher difficulty uses factor row 1 for both
		// health and attack.
		if(dIdx == 0)
		{
			m_health = 1;
		}
		else 
		{
			dIdx = 1;
			m_health = (int)(factor * GlobalVaribles.ZombieHPs[idx] * GlobalVaribles.ZombieHPFactors[dIdx]);		
		}

		m_power = (int)(factor * GlobalVaribles.ZombieAtks[idx]* GlobalVaribles.ZombieAtkFactors[dIdx]);
	}

	public virtual void FixedUpdate () 
	{
		if(ScoreSystem.isEnd) {
			return;
		}

		if(GlobalVaribles.isNetworkMode) {
			if(!GlobalVaribles.isNetworkGameStarted) {
				return;
			}
		}

		// The pushes keep decaying even after death, which lets Die's blow-away fling the corpse.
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
	
	public virtual void Walk ()
	{
		float vertSpeed = 0.0f;
		if(checkPointIndex == 2)
		{
			float vertOffset = UnityEngine.Random.Range(-0.5f, 5f);
			// At the second checkpoint, y drops each step by 1% of y plus a random offset from
			// -0.5 to 5, so the unit tends to drift downward.
			vertSpeed = 0.01f * (transform.position.y + vertOffset);
		}

		// Example: m_speed 5 with m_dir -1 moves x by -0.05 per physics step.
		transform.position = new Vector3(transform.position.x + m_dir * m_speed / 100f, 
		                                 transform.position.y - vertSpeed,
		                                 transform.position.z);
	}
	
	public virtual void BlowAway() 
	{
		// Divides by 1.2 every step. Die's 100 falls to about 83.3 and pushes x back by about
		// 0.083. The unit rises while the force is over 30, sinks between 10 and 30, and stops
		// moving below 0.01.
		blowAwayForce = blowAwayForce / 1.2f;
		
		if(blowAwayForce > 0.01f)
		{
			transform.position = new Vector3(transform.position.x - m_dir * blowAwayForce / 1000f, transform.position.y, transform.position.z);
			if(blowAwayForce > 30f) 
			{
				transform.position = new Vector3(transform.position.x, transform.position.y + 0.01f, transform.position.z);
			} 
			else if (blowAwayForce > 10f)
			{
				transform.position = new Vector3(transform.position.x, transform.position.y - 0.01f, transform.position.z);
			}
		}
	}
	
	public virtual void KnockBack() 
	{
		// Difficulty 3 ignores knockback. Elsewhere the force decays by 1.3 per step, opposite to
		// m_dir.
		if(GlobalVaribles.difficulty == 3)
		{
			return;
		}

		knockbackForce = knockbackForce / 1.3f;
		if(knockbackForce > 0.01f) 
		{			
			transform.position = new Vector3(transform.position.x - m_dir * knockbackForce / 1000f, transform.position.y, transform.position.z);
		}
	}
	
	public virtual void Attack(string tag) 
	{
		anim.SetInteger("ActionStage", 1);
		startAttack = true;
		
		// Only the animation and startAttack update on every overlapping frame; damage waits for
		// the cooldown.
		if (!CanDoDamage()) {
			return;
		}
		
		PlaySFX(1);
		
		bool isMaster = true;
		if(GlobalVaribles.isNetworkMode) {
			isMaster = PhotonNetwork.isMasterClient;
		}
		
		// The master, or an offline game, treats Player1 units as hitting tower 2 and awarding
		// half the power as AP (integer division: 7 gives 3). Player2 and Wild units hit tower 1.
		// A non-master client swaps the towers.
		if(isMaster && team == Team.Player1) {
			GlobalVaribles.TowerHealth2 -= m_power;
			ScoreSystem.AddAP(m_power / 2);
		}
		
		if(isMaster && (team == Team.Player2 || team == Team.Wild)) {
			GlobalVaribles.TowerHealth1 -= m_power;
		}
		
		if(!isMaster && team == Team.Player1) {
			GlobalVaribles.TowerHealth1 -= m_power;
		}
		
		if(!isMaster && team == Team.Player2) {
			GlobalVaribles.TowerHealth2 -= m_power;
			ScoreSystem.AddAP(m_power / 2);
		}
	}
	
	public virtual void AttackPlayer() 
	{
		anim.SetInteger("ActionStage", 1);
	}
	
	protected virtual bool CanDoDamage() 
	{
		// Counts down by frame time and resets to m_attackCoolDown after each allowed hit.
		attackTimer -= Time.deltaTime;	
		
		if (attackTimer <= 0) 
		{
			attackTimer = m_attackCoolDown;
			return true;
		}
		
		return false;
	}
	
	public virtual void GetHit(int dmg) 
	{	
		if(m_health > 0) 
		{	
			PlaySFX(3);
		}

		// Offline difficulty 3 plays the hit sound but takes no damage.
		if(GlobalVaribles.difficulty == 3 && !GlobalVaribles.isNetworkMode)
		{
			return;
		}
		
		m_health -= dmg;
		if (m_health < 0) 
		{
			m_health = 0;
		}
		healthBar.enabled = true;
		healthBar.SetValue(m_health);
	
		if(team != GlobalVaribles.team) 
		{
			GlobalVaribles.SetComboHitCountHit(true);
		}

		// A unit on the local team stops at zero health without dying here. isDie stops a second
		// Die from starting.
		if(m_health <= 0 && !isDie) 
		{
			if(team == GlobalVaribles.team) {
				return;
			}

			StartCoroutine(Die());
			
			if(GlobalVaribles.isNetworkMode)
			{
				// Tells the other client which id died, so it can run Die on its copy through
				// EnemyDieViaNetwork.
				netHandler.PushEnemyDie(id);
			}

			SpamMassKill();
		}
	}

	public virtual void GetHitWithKnockBack(int dmg, int force) 
	{	
		if(m_health > 0) 
		{	
			PlaySFX(3);
		}

		if(GlobalVaribles.difficulty == 3 && !GlobalVaribles.isNetworkMode)
		{
			return;
		}
		
		knockbackForce = force;
		m_health -= dmg;
		if (m_health < 0) 
		{
			m_health = 0;
		}
		healthBar.enabled = true;
		healthBar.SetValue(m_health);

		if(team != GlobalVaribles.team) 
		{
			GlobalVaribles.SetComboHitCountHit(true);
		}
		
		if(m_health <= 0 && !isDie) 
		{
			if(team == GlobalVaribles.team) {
				return;
			}

			StartCoroutine(Die());
			
			if(GlobalVaribles.isNetworkMode)
			{
				netHandler.PushEnemyDie(id);
			}

			SpamMassKill();
		}
	}
	
	/// <summary>
	/// Unlike GetHit, there is no difficulty-3 exemption. It always adds 2 BP and spawns a headshot
	/// marker, even after the kill.
	/// </summary>
	public virtual void GetHeadShot(int dmg) 
	{	
		if(m_health > 0) 
		{	
			PlaySFX(3);
		}

		m_health -= dmg;
		if (m_health < 0) 
		{
			m_health = 0;
		}
		healthBar.enabled = true;
		healthBar.SetValue(m_health);
		ScoreSystem.AddBP(2);

		if(team != GlobalVaribles.team) 
		{
			GlobalVaribles.SetComboHitCountHit(true);
		}
		
		if(m_health <= 0 && !isDie) 
		{
			if(team == GlobalVaribles.team) {
				return;
			}

			StartCoroutine(Die());
			
			if(GlobalVaribles.isNetworkMode)
			{
				netHandler.PushEnemyDie(id);
			}

			SpamMassKill();
		}

		SpamHeadShot();
	}

	public virtual void GetHeadShotWithKnockBack(int dmg, int force) 
	{	
		// Same as GetHeadShot, but it first stores the knockback force that KnockBack decays.
		knockbackForce = force;
		if(m_health > 0) 
		{	
			PlaySFX(3);
		}

		m_health -= dmg;
		if (m_health < 0) 
		{
			m_health = 0;
		}
		healthBar.enabled = true;
		healthBar.SetValue(m_health);
		ScoreSystem.AddBP(2);

		if(team != GlobalVaribles.team) 
		{
			GlobalVaribles.SetComboHitCountHit(true);
		}
		
		if(m_health <= 0 && !isDie) 
		{
			if(team == GlobalVaribles.team) {
				return;
			}

			StartCoroutine(Die());
			
			if(GlobalVaribles.isNetworkMode)
			{
				netHandler.PushEnemyDie(id);
			}

			SpamMassKill();
		}
		
		SpamHeadShot();
	}

	/// <summary>
	/// 1 is attack, 2 is death and 3 is hit. A substring of the object name picks clip variant 2, 3
	/// or 4; every other name uses variant 1.
	/// </summary>
	private void PlaySFX(int type)
	{
		if(type == 1)
		{
			if(this.gameObject.name.Contains("Burrower"))
			{
				AudioController.Play("Attack2");
			}
			else if(this.gameObject.name.Contains("bomber"))
			{
				AudioController.Play("Attack3");
			}
			else if(this.gameObject.name.Contains("flyer"))
			{
				AudioController.Play("Attack4");
			}
			else
			{
				AudioController.Play("Attack1");
			}
		}
		
		if(type == 2)
		{
			if(this.gameObject.name.Contains("Burrower"))
			{
				AudioController.Play("Die2");
			}
			else if(this.gameObject.name.Contains("bomber"))
			{
				AudioController.Play("Die3");
			}
			else if(this.gameObject.name.Contains("flyer"))
			{
				AudioController.Play("Die4");
			}
			else
			{
				AudioController.Play("Die1");
			}
		}
		
		if(type == 3)
		{
			if(this.gameObject.name.Contains("Burrower"))
			{
				AudioController.Play("Hit2");
			}
			else if(this.gameObject.name.Contains("bomber"))
			{
				AudioController.Play("Hit3");
			}
			else if(this.gameObject.name.Contains("flyer"))
			{
				AudioController.Play("Hit4");
			}
			else
			{
				AudioController.Play("Hit1");
			}
		}
	}

	public virtual IEnumerator Die() 
	{		
		isDie = true;
		// Gives the corpse a blow-away push that the still-running FixedUpdate carries out.
		blowAwayForce = 100;
		anim.SetInteger("ActionStage", 2);
		
		ClearAttachedArrow();
		
		// Score for killing a non-local-team unit goes through AES.encryptStringAES before
		// AddScore.
		if(team != GlobalVaribles.team) {		
			gameplaySystem.AddScore(AES.encryptStringAES("" + scoreKilled));
		}
		
		SetLSPifKilled();
		PlaySFX(2);
		yield return new WaitForSeconds(2.0f);
		Destroy(this.gameObject);
	}

	/// <summary>
	/// Deducts LSP when the dead unit's team matches the side this client plays: Player1 on the
	/// master or offline, Player2 otherwise.
	/// </summary>
	public void SetLSPifKilled()
	{
		bool isMaster = true;
		if(GlobalVaribles.isNetworkMode) {
			isMaster = PhotonNetwork.isMasterClient;
		}
		
		if(isMaster && team == Team.Player1) {
			SubLSP();
		}
		
		if(!isMaster && team == Team.Player2) {
			SubLSP();
		}
	}

	protected virtual void SubLSP() 
	{
		ScoreSystem.SubLSP(2);
	}

	/// <summary>
	/// Sets the parameter to v1 for one frame, then to v2.
	/// </summary>
	public virtual IEnumerator PlayOneShot(string paramName, int v1, int v2) 
	{
		anim.SetInteger(paramName, v1);
		yield return null;
		anim.SetInteger(paramName, v2);
	}

	public virtual void OnTriggerStay2D(Collider2D other)
	{
		if(ScoreSystem.isEnd) {
			return;
		}

		// Offline units always target Tower1. In network mode Player1 units target Tower2.
		string attack_tag = "Tower1";
		if(GlobalVaribles.isNetworkMode) {
			attack_tag = (team == Team.Player1)? "Tower2": "Tower1";
		}
		
		if (other.gameObject.tag == attack_tag)
		{		
			Attack(attack_tag);		
		}		
	}
	
	public virtual void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag == "CheckPoint")
		{		
			checkPointIndex++;	
		}		
	}

	public void ChangeColor(Color color)
	{
		SpriteRenderer sr = gameObject.GetComponent<SpriteRenderer>();
		sr.color = color;
	}

	private void SpamHeadShot()
	{
		GameObject go = (GameObject)Instantiate(headShotPrefab);
		go.transform.parent = this.transform;
		// Parents the marker at a random offset within 0.2 across and 0.3 up, with z -1.
		go.transform.localPosition = new Vector3(
			UnityEngine.Random.Range(-0.2f, 0.2f),
			UnityEngine.Random.Range(0.0f, 0.3f), -1);
	}

	private void SpamMassKill()
	{
		GlobalVaribles.GetMassKillCount();
	}

	protected void ClearAttachedArrow()
	{
		// Retagging as "Dead" happens before children are cleared. Arrow clones are released with
		// QuickClear and every other child is destroyed.
		gameObject.tag = "Dead";
		foreach (Transform child in transform)
		{
			if (child.name == "arrowHit(Clone)")
			{
				ArrowBase arrow = child.GetComponent<ArrowBase>();
				arrow.QuickClear();
			}
			else
			{
				Destroy(child.gameObject);
			}
		}
	}
}
