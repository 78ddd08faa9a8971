/*
 * Swaps the texture to the holiday sprite at start when the local date falls from 19 to 25
 * December inclusive.
 */
using System;
using UnityEngine;

public class UIChristmas : MonoBehaviour
{
	public UITexture texture;
	public Texture sprite;
	
	// Use this for initialization
	void Start () {
		if (isChristmas()) {
			texture.mainTexture = sprite;
		}
	}
	
	private bool isChristmas() {
		DateTime current = DateTime.Now;
		int month = current.Month;
		int day = current.Day;
		if (month == 12 && day > 18 && day < 26) {
			return true;
		}
		return false;
	}
}
