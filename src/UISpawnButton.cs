/*
 * Runs a charge-based spawn button. It holds up to m_MaxNumber charges and gets one back every
 * m_CoolDown seconds, and each frame the sprite fill shows the timer and the label shows the
 * count. A short tap fires onClick once, and holding the button keeps firing it. ResetValue spends
 * a charge, and the Spawn methods restart the timer and call the spawner with 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISpawnButton : MonoBehaviour {

	public UISprite fg;

	public float m_CoolDown;
	public int m_MaxNumber;

	public UILabel m_countLabel;

	public EnemySpawner spawner;

	float currentValue;
	UIButton btn;
	int currentNumber;

	bool isPressedDown;
	float pressStartTime = -1;
	float pressEndTime = -2;
	float pressCoolDown = 0.3f;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	// Use this for initialization
	void Start () {
		currentValue = m_CoolDown;
		btn = gameObject.GetComponent<UIButton>();
		btn.isEnabled = false;
		currentNumber = m_MaxNumber;
	}
	
	// Update is called once per frame
	void Update () {
		// While the button is full, the timer is held at 0, so the fill is empty and no refill
		// step runs.
		if (currentNumber == m_MaxNumber)
		{
			currentValue = 0;
			btn.isEnabled = true;
		}
		else
		{
			currentValue -= Time.deltaTime;
		}

		if (currentValue < 0)
		{
			// With max 3 and count 2, 2 + 1 is not under 3, so the count jumps straight to 3
			// instead of restarting the timer.
			if (currentNumber + 1 < m_MaxNumber) 
			{
				currentNumber ++;
				currentValue = m_CoolDown;
				btn.isEnabled = true;
			}
			else
			{
				currentNumber = m_MaxNumber;
				btn.isEnabled = true;
			}
		}

		fg.fillAmount = currentValue / m_CoolDown;
		m_countLabel.text = currentNumber.ToString();

		if (isPressedDown)
		{
			pressEndTime = Time.timeSinceLevelLoad;
			// After 0.5 s held, onClick repeats each time pressCoolDown runs down from 0.3 s.
			if (pressEndTime - pressStartTime > 0.5f)
			{
				pressCoolDown -= Time.deltaTime;
				if (pressCoolDown <= 0)
				{
					pressCoolDown = 0.3f;
					EventDelegate.Execute(onClick);
				}
			}
		}
	}

	void OnPress (bool pressedDown) {
		isPressedDown = pressedDown;
		if (pressedDown)
		{
			pressStartTime = Time.timeSinceLevelLoad;
		}
		else
		{
			// pressEndTime was last set by Update while the button was held, so only presses under
			// 0.2 s count as a tap; presses between 0.2 and 0.5 s fire nothing.
			if (pressEndTime - pressStartTime < 0.2f)
			{
				MethodYouWantCalled();
			}

		}
	}

	public void MethodYouWantCalled() {
		Debug.Log("MethodYouWantCalled");
		EventDelegate.Execute(onClick);
	}

	public void LongPressCalled(){
		Debug.Log ("LongPressCalled");
	}

	public void ResetValue(){
		if (currentNumber > 0){
			currentNumber --;
			if (currentNumber < 0){currentNumber = 0;}
		}

		if (currentNumber == 0) // run out of points
		{
			btn.isEnabled = false;
		}
	}

	public void SpawnOne(){
		if (currentNumber > 0){
			currentValue = m_CoolDown;
			spawner.SpawnOne(1);
		}
	}

	public void SpawnTwo(){
		if (currentNumber > 0){
			currentValue = m_CoolDown;
			spawner.SpawnTwo(1);
		}
	}

	public void SpawnThree(){
		if (currentNumber > 0){
			currentValue = m_CoolDown;
			spawner.SpawnThree(1);
		}
	}

	public void SpawnFour(){
		if (currentNumber > 0){
			currentValue = m_CoolDown;
			spawner.SpawnFour(1);
		}
	}
}
