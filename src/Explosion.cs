using UnityEngine;
using System.Collections.Generic;

public class Explosion : MonoBehaviour {
	public string targetName = "EnemyTag";
	public int dmg = 30;
	List<EnemyBase> hitEnemies = new List<EnemyBase>();

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	/// <summary>
	/// No team check here, so any collider with the target tag takes damage.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other) {
		if(other.gameObject.tag == targetName) {

			EnemyBase enemy;
			// A head collider resolves to the parent's EnemyBase, like the arrow logic.
			if(other.gameObject.name == "Head") {
				enemy = other.transform.parent.gameObject.GetComponent<EnemyBase>();			
			}
			else {
				enemy = other.gameObject.GetComponent<EnemyBase>();			
			}

			// The head and the body collider of one enemy take the damage once.
			if(!hitEnemies.Contains(enemy)) {
				hitEnemies.Add(enemy);
				LaunchDamage(enemy);
			}
        }
	}

	void LaunchDamage(EnemyBase enemy) {
		Debug.Log ("Launch Explosion");
		enemy.GetHit(dmg);
	}
}
