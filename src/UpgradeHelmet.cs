/*
 * Helmet cell in the upgrade shop. Start reads this cell's gold price, gem price and HP value by
 * index from ParseHandler's price and setting objects, then hands over to UpgradeSystem.Start for
 * registration and the equipped or locked display. Buying checks gems before cash, and helmet art
 * comes from Sprites/Helmet.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpgradeHelmet : UpgradeSystem {
    private void Start() {
        type = UpgradeType.Helmet;
        // Entries the server list does not cover stay at 99999; CopyTo throws if the list has more
        // than five entries, and index must be 0 to 4.
        var itemGolds = new int[] { 99999, 99999, 99999, 99999, 99999 };
        ParseHandler.priceObj.Get<IList<int>>("HelmetGolds").CopyTo(itemGolds, 0);
        var itemGems = new int[] { 99999, 99999, 99999, 99999, 99999 };
        ParseHandler.priceObj.Get<IList<int>>("HelmetGems").CopyTo(itemGems, 0);
        goldPrice.text = itemGolds[index].ToString();
        gemPrice.text = itemGems[index].ToString();
        cost = itemGolds[index];
        gemCost = itemGems[index];

        var itemDefences = new int[] { 0, 0, 0, 0, 0 };
        ParseHandler.settingObj.Get<IList<int>>("HelmetHPs").CopyTo(itemDefences, 0);
        defenceLabel.text = itemDefences[index].ToString();

        // Must come after type is set, since base.Start reads whatToUpgrade, which caches the name
        // for the first non-empty type it sees.
        base.Start();
    }

    private void Update() {
        base.Update();
    }

    public override void OnBuyOrEquip() {
        if (!string.IsNullOrEmpty(whatToUpgrade)) {
            if (currentLevel + 1 == equipmentLevel) {
                if (!IsGemEnough(gemCost)) {
                    UIPopup.ShowPopup("Sorry, gem not enough!");
                    return;
                }
                if (IsCashEnough(cost)) {
                    ParseHandler.UpgradeHelmet(cost, gemCost, OnUpgradeSuccess);
                }
                else {
                    UIPopup.ShowPopup("Sorry, cash not enough!");
                }
            }
            else if (currentLevel >= equipmentLevel) {
                ParseHandler.SwitchHelmet(equipmentLevel, OnEquipSuccess);
            }
        }
    }

    public override void GrayOut() {
        var s = gameObject.name + "_bw";
        var texture = Resources.Load<Texture>(@"Sprites/Helmet/bw/" + s);
        this.imageTex.mainTexture = texture;
        unselected.SetActive(true);
    }

    public override void ColorIn() {
        var s = gameObject.name;
        var texture = Resources.Load<Texture>(@"Sprites/Helmet/" + s);
        this.imageTex.mainTexture = texture;
        unselected.SetActive(false);
    }

}
