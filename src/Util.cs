/*
 * Builds a Color from 0-255 channels: RGBA(255, 128, 0, 255) gives (1, 0.502, 0, 1).
 */
using UnityEngine;

public class Util
{
	public static Color RGBA(int r, int g, int b, int a)
	{
		return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
	}
}
