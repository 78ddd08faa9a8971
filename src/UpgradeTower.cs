/*
 * Tower cell in the upgrade shop. Start loads this cell's prices and HP value by index from
 * ParseHandler's price and setting objects, then runs UpgradeSystem.Start. It keeps the base tower
 * sprites and replaces the purchase rule with one that checks gems before cash.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpgradeTower : UpgradeSystem {
    void Start() {
        type = UpgradeType.Tower;
        grayScaleShader = Shader.Find("Custom/GreyScale");
        //------------------------------------------------------
        var itemGolds = new int[] { 99999, 99999, 99999, 99999, 99999 };
        // Values are copied over five 99999 defaults, so a shorter server list leaves later
        // entries at 99999 and index must stay below 5.
        ParseHandler.priceObj.Get<IList<int>>("TowerGolds").CopyTo(itemGolds, 0);
        var itemGems = new int[] { 99999, 99999, 99999, 99999, 99999 };
        ParseHandler.priceObj.Get<IList<int>>("TowerGems").CopyTo(itemGems, 0);
        goldPrice.text = itemGolds[index].ToString();
        gemPrice.text = itemGems[index].ToString();
        cost = itemGolds[index];
        gemCost = itemGems[index];

        var itemDefences = new int[] { 0, 0, 0, 0, 0 };
        ParseHandler.settingObj.Get<IList<int>>("TowerHPs").CopyTo(itemDefences, 0);
        defenceLabel.text = itemDefences[index].ToString();

        base.Start();
    }

    void Update() {
        base.Update();

    }

    public override void OnBuyOrEquip() {
        if (!string.IsNullOrEmpty(this.whatToUpgrade)) {
            if (this.currentLevel + 1 == this.equipmentLevel) {
                // Gems are checked first, so when both are short only the gem popup shows.
                if (!IsGemEnough(gemCost)) {
                    UIPopup.ShowPopup("Sorry, gem not enough!");
                    return;
                }
                if (IsCashEnough(cost)) {
                    ParseHandler.UpgradeTower(cost, gemCost, OnUpgradeSuccess);
                }
                else {
                    UIPopup.ShowPopup("Sorry, cash not enough!");
                }
            }
            else if (this.currentLevel >= this.equipmentLevel) {
                ParseHandler.SwitchTower(equipmentLevel, OnEquipSuccess);
            }
        }
    }
}
