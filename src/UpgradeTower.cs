using System.Collections.Generic;
using UnityEngine;

public class UpgradeTower : UpgradeSystem {
    void Start() {
        type = UpgradeType.Tower;
        grayScaleShader = Shader.Find("Custom/GreyScale");
        //------------------------------------------------------
        var priceCol = new int[] { 99999, 99999, 99999, 99999, 99999 };
        var goldCol = ParseHandler.priceObj.Get<IList<int>>("TowerGolds");
        goldCol.CopyTo(priceCol, 0);
        var gemCol = new int[] { 99999, 99999, 99999, 99999, 99999 };
        var gemList = ParseHandler.priceObj.Get<IList<int>>("TowerGems");
        gemList.CopyTo(gemCol, 0);
        goldPrice.text = priceCol[index].ToString();
        gemPrice.text = gemCol[index].ToString();
        cost = priceCol[index];
        gemCost = gemCol[index];

        var hpCol = new int[] { 0, 0, 0, 0, 0 };
        var hpCost = ParseHandler.settingObj.Get<IList<int>>("TowerHPs");
        hpCost.CopyTo(hpCol, 0);
        defenceLabel.text = hpCol[index].ToString();

        base.Start();
    }

    void Update() {
        base.Update();

    }

    public override void OnBuyOrEquip() {
        if (!string.IsNullOrEmpty(this.whatToUpgrade)) {
            if (this.currentLevel + 1 == this.equipmentLevel) {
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
