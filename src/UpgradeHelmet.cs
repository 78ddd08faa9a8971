using System.Collections.Generic;
using UnityEngine;

public class UpgradeHelmet : UpgradeSystem {
    private void Start() {
        type = UpgradeType.Helmet;
        var priceCol = new int[] { 99999, 99999, 99999, 99999, 99999 };
        var goldCol = ParseHandler.priceObj.Get<IList<int>>("HelmetGolds");
        goldCol.CopyTo(priceCol, 0);
        var gemCol = new int[] { 99999, 99999, 99999, 99999, 99999 };
        var gemList = ParseHandler.priceObj.Get<IList<int>>("HelmetGems");
        gemList.CopyTo(gemCol, 0);
        goldPrice.text = priceCol[index].ToString();
        gemPrice.text = gemCol[index].ToString();
        cost = priceCol[index];
        gemCost = gemCol[index];

        var hpCol = new int[] { 0, 0, 0, 0, 0 };
        var hpCost = ParseHandler.settingObj.Get<IList<int>>("HelmetHPs");
        hpCost.CopyTo(hpCol, 0);
        defenceLabel.text = hpCol[index].ToString();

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
