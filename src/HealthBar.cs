/*
 * Holds a bar's current value, which SetValue keeps between 0 and m_Max.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour
{
	public int m_Max;
	public int m_Current;

	public void SetValue(int value)
	{
		m_Current = Mathf.Clamp(value, 0, m_Max);
	}
}
