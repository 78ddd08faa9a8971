/*
 * Starts an offline match of this button's level: each difficulty handler sets the level, stage 1,
 * 2 or 3, offline mode and a tower health of 200 in globals, then fades into GameScene2.
 */
using UnityEngine;

public class UIDifficultyButton : MonoBehaviour
{
		public Animation anim;
		public int level;
		private bool isSelected;
		
		/// <summary>
		/// isSelected starts false, so the first click plays the hide animation and the next plays
		/// the display one, alternating after that.
		/// </summary>
		public void OnDifficultyClicked ()
		{		
				if (isSelected) {
						anim.Play ("displayDifficulty");
						isSelected = false;
				} else {
						anim.Play ("hideDifficulty");
						isSelected = true;					
				}
		}
		
		public void OnSpecialLevelClicked ()
		{
				// Behaves exactly like OnEasyClicked, starting the level at stage 1.
				GlobalVaribles.level2Play = level;
				GlobalVaribles.stage2Play = 1;//easy	
				GlobalVaribles.isNetworkMode = false;
				GlobalVaribles.TowerHealth2 = 200;
				AutoFade.LoadLevel ("GameScene2", 0.5f, 1.0f, Color.black);
		}
		
		public void OnEasyClicked ()
		{
				GlobalVaribles.level2Play = level;
				GlobalVaribles.stage2Play = 1;//easy	
				GlobalVaribles.isNetworkMode = false;
				GlobalVaribles.TowerHealth2 = 200;
				AutoFade.LoadLevel ("GameScene2", 0.5f, 1.0f, Color.black);
		}
		
		public void OnNormalClicked ()
		{
				GlobalVaribles.level2Play = level;
				GlobalVaribles.stage2Play = 2;
				GlobalVaribles.isNetworkMode = false;
				GlobalVaribles.TowerHealth2 = 200;
				AutoFade.LoadLevel ("GameScene2", 0.5f, 1.0f, Color.black);
		}
		
		public void OnHardClicked ()
		{
				GlobalVaribles.level2Play = level;
				GlobalVaribles.stage2Play = 3;
				GlobalVaribles.isNetworkMode = false;
				GlobalVaribles.TowerHealth2 = 200;
				AutoFade.LoadLevel ("GameScene2", 0.5f, 1.0f, Color.black);
		}

		void Start ()
		{
				isSelected = false;
		}
	
		// Update is called once per frame
		void Update ()
		{
		}
}
