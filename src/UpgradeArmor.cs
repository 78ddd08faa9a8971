/*
 * Armor shop item built on UpgradeSystem. Start reads this item's gold and gem prices and its HP
 * from ParseHandler's price and setting objects, then runs the base setup. Buying is allowed only
 * for the level just above currentLevel, checking gems before cash; an owned level is equipped
 * instead. GrayOut and ColorIn swap the item picture according to this object's name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UpgradeArmor : UpgradeSystem {

	// Use this for initialization
	void Start () 
	{
		type = UpgradeType.Armor;
		
		// The 99999 defaults remain for any slot the server list does not fill; CopyTo throws if
		// the list has more than five entries.
		int[] itemGolds = new int[] {99999,99999,99999,99999, 99999};
		
		ParseHandler.priceObj.Get<IList<int>> ("ArmorGolds").CopyTo (itemGolds, 0);
		
		int[] itemGems = new int[] {99999,99999,99999,99999, 99999};
		ParseHandler.priceObj.Get<IList<int>> ("ArmorGems").CopyTo (itemGems, 0);
		
		goldPrice.text = itemGolds [index].ToString ();
		gemPrice.text = itemGems [index].ToString ();
		cost = itemGolds [index];
		gemCost = itemGems [index];
		
		
		int[] itemDefences = new int[5];
		
		ParseHandler.settingObj.Get<IList<int>> ("ArmorHPs").CopyTo (itemDefences, 0);
		defenceLabel.text = itemDefences [index].ToString ();
	

		base.Start ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		base.Update ();
	}

	public override void OnBuyOrEquip ()
	{
		if (!string.IsNullOrEmpty(whatToUpgrade)) 
		{
			
			// Example: with currentLevel 2, item 3 can be bought and items 1 and 2 can be
			// equipped, while item 4 and above do nothing.
			if (currentLevel + 1 == equipmentLevel) 
			{

				if (!IsGemEnough(gemCost))
				{
					UIPopup.ShowPopup ("Sorry, gem not enough!");
					return;
				}


				if (IsCashEnough (cost)) {
					ParseHandler.UpgradeArmor(cost, gemCost, OnUpgradeSuccess);
				} else {
					UIPopup.ShowPopup ("Sorry, cash not enough!");
				}
			} 
			else if(currentLevel >= equipmentLevel)
			{
				ParseHandler.SwitchArmor(equipmentLevel, OnEquipSuccess);
			}
		}
	}

	public override void GrayOut()
	{		
		// The grayscale art is loaded from the bw folder, using the object name plus _bw.
		string name = this.gameObject.name + "_bw";
		Texture t = Resources.Load<Texture>("Sprites/Armor/bw/"+ name);
		imageTex.mainTexture = t;
		unselected.SetActive (true);
	}
	
	public override void ColorIn()
	{		
		string name = this.gameObject.name;
		
		Texture t = Resources.Load<Texture>("Sprites/Armor/"+ name);
		imageTex.mainTexture = t;
		unselected.SetActive (false);
	}
}
