using UnityEngine;

public class AnimHelper : MonoBehaviour {

	public Animator anim;
	public string animName;
	public int type;

	// Use this for initialization
	void Start () {
		PickRandomAnimation();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void PickRandomAnimation()
	{
		anim.SetInteger(animName, type);
		anim.speed = Random.Range(0.6f, 0.7f);
	}
}
