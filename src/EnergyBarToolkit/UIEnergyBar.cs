/*
 * Scales the energy bar renderer's screen position once at start by the screen height relative to
 * 750 pixels, so a 1500-pixel-tall screen doubles both coordinates.
 */
using UnityEngine;

namespace EnergyBarToolkit {
	public class UIEnergyBar : MonoBehaviour
	{
		public EnergyBarRenderer renderer;
		
		public global::EnergyBar bar;
		
		public Texture2D[] textureList;
		
		// Use this for initialization
		void Start () {
			SetPosition();
		}

		private void SetPosition()
		{
			float ratio = Screen.height / 750f;
			renderer.screenPosition = new Vector2(renderer.screenPosition.x * ratio, renderer.screenPosition.y * ratio);
		}
	}
}
