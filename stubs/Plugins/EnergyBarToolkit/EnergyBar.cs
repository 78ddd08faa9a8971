// Stands in for Energy Bar Toolkit: the bar's value and the renderer's position (nothing is drawn).
using UnityEngine;

public class EnergyBar : MonoBehaviour
{
	public int valueCurrent = 100;
	public int valueMax = 100;
}

namespace EnergyBarToolkit
{
	public class EnergyBarRenderer : MonoBehaviour
	{
		public Vector2 screenPosition;
	}
}
