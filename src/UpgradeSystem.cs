/*
 * Base for shop cells that upgrade and equip one level of an item. A cell's level comes from the
 * last digit of its GameObject name, and the player's owned and in-use levels come from
 * ParseHandler.player fields named after the item type. Every started cell joins the static
 * cellList; after an equip succeeds, all listed cells get refresh set and redraw on their next
 * Update.
 */
using System.Collections.Generic;
using Parse;
using UnityEngine;

public class UpgradeSystem : MonoBehaviour {
    public enum UpgradeType
    {
        Armor,
        Tower,
        Helmet,
        Other
    }


    private ParseObject _player = null;
    /// <summary>
    /// Cached on first non-null read, so a later reassignment of ParseHandler.player is not seen by
    /// this cell.
    /// </summary>
    public ParseObject player {
        get {
            if (this._player == null) {
                this._player = ParseHandler.player;
            }
            return _player;
        }
    }

    public int index;

    [HideInInspector]
    public bool refresh;

    private int _equipmentLevel = 0;
    public int equipmentLevel {
        get {
            // 0 doubles as not-yet-computed; e.g. a cell named Helmet3 gives 3, and int.Parse
            // throws if the name does not end in a digit.
            if (this._equipmentLevel == 0) {
                string name = this.gameObject.name;
                this._equipmentLevel = int.Parse(name.Substring(name.Length - 1, 1));
            }
            return this._equipmentLevel;
        }
    }

    private int _currentLevel;
    public int currentLevel {
        get {
            // Read fresh on every access, e.g. from HelmetLevel for a helmet cell, so it reflects
            // purchases without a refresh.
            this._currentLevel = int.Parse(this.player[this.whatToUpgrade + "Level"].ToString());
            return this._currentLevel;
        }
    }

    public int cost = 999999;
    public int gemCost = 999999;

    public GameObject upgradeBtn;
    public GameObject equipLabel;
    public UITexture lockedIcon;
    public UITexture imageTex;

    protected Shader grayScaleShader;
    public GameObject unselected;
    public UILabel goldPrice;
    public UILabel gemPrice;
    public UILabel defenceLabel;

    protected UpgradeType type = UpgradeType.Other;

    private string _whatToUpgrade = string.Empty;
    public string whatToUpgrade {
        // The cache only fills once type maps to a name; for Other it stays empty and the buy
        // handler does nothing.
        get {
            if (string.IsNullOrEmpty(this._whatToUpgrade))
            {
                switch (this.type)
                {
                    case UpgradeType.Armor:
                        this._whatToUpgrade = "Armor";
                        break;
                    case UpgradeType.Helmet:
                        this._whatToUpgrade = "Helmet";
                        break;
                    case UpgradeType.Tower:
                        this._whatToUpgrade = "Tower";
                        break;
                    default:
                        break;
                }
            }
            return this._whatToUpgrade;
        }
    }

    /// <summary>
    /// Static, so it is shared by every cell type; OnDestroy removes cells to keep destroyed ones
    /// out of the equip broadcast.
    /// </summary>
    public static List<UpgradeSystem> cellList = new List<UpgradeSystem>();

    protected void Start() {
        grayScaleShader = Shader.Find("Custom/GreyScale");
        cellList.Add(this);
        this.EquipOrUnEquip();
    }

    protected void Update() {
        // Set by OnEquipSuccess so the display is rebuilt here, once, on the next frame.
        if (refresh) {
            this.EquipOrUnEquip();
            refresh = false;
        }
    }

    protected void OnDestroy() {
        cellList.Remove(this);
    }

    public virtual void GrayOut() {
        var s = gameObject.name + "_bw";
        var texture = Resources.Load<Texture>(@"Sprites/Towers/bw/" + s);
        this.imageTex.mainTexture = texture;
        unselected.SetActive(true);
    }

    public virtual void ColorIn() {
        var s = gameObject.name;
        var texture = Resources.Load<Texture>(@"Sprites/Towers/" + s);
        this.imageTex.mainTexture = texture;
        unselected.SetActive(false);
    }

    public virtual void OnBuyOrEquip() {
        if (!string.IsNullOrEmpty(this.whatToUpgrade)) {
            // Only the next level can be bought: with the player at level 2, the cell whose name
            // ends in 3 buys, while cells at 2 or below equip.
            if (this.currentLevel + 1 == this.equipmentLevel) {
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

    protected virtual void OnUpgradeSuccess(string msg) {
        Debug.Log("OnUpgradeSuccess");
        // Re-runs the purchase logic; once the player's level has risen to this cell's level, it
        // takes the equip branch, so a purchase ends by equipping.
        this.OnBuyOrEquip();
    }

    protected virtual void OnEquipSuccess(string msg) {
        Debug.Log("OnEquipSuccess");
        var i = 0;
        foreach (var cell in cellList) {
            Debug.Log(string.Empty + i++);
            cell.refresh = true;
            // OnSwitch is called right away, while the visual refresh waits for each cell's
            // Update.
            cell.OnSwitch();
        }
    }

    /// <summary>
    /// This method will be called when an item has been equioped. Items might be combined in some specail cases. For example, 
    /// a helmet and an armor might be combined because of the packaging.
    /// </summary>
    protected virtual void OnSwitch() {

    }

    //================================================================

    private bool IsCurrentEquipped() {
        return int.Parse(this.player[this.whatToUpgrade + "InUse"].ToString()) == this.equipmentLevel;
    }

    private void EquipOrUnEquip() {
        if (this.IsCurrentEquipped()) {
            this.ColorIn();
            Debug.Log(@"Equipped");
            equipLabel.SetActive(true);
            upgradeBtn.SetActive(false);
            lockedIcon.gameObject.SetActive(false);

        }
        else {
            this.GrayOut();
            // Owned but not worn shows gray with no button, the next level shows the upgrade
            // button, and anything beyond shows the lock icon.
            if (this.currentLevel >= this.equipmentLevel) {
                Debug.Log(@"Equip");
                equipLabel.SetActive(false);
                upgradeBtn.SetActive(false);
                lockedIcon.gameObject.SetActive(false);
            }
            else if (currentLevel + 1 == equipmentLevel) {
                Debug.Log(@"Buy now");
                upgradeBtn.SetActive(true);
                equipLabel.SetActive(false);
                this.lockedIcon.gameObject.SetActive(false);
            }
            else {
                Debug.Log(@"--");
                this.lockedIcon.gameObject.SetActive(true);
                this.unselected.SetActive(false);
            }
        }
    }

    protected bool IsCashEnough(int amount) {
        int money = int.Parse(this.player["Cash"].ToString());
        return money >= amount;
    }

    protected bool IsGemEnough(int amount) {
        // The gem balance is read from the player's Gold field, while cash comes from Cash.
        int money = int.Parse(this.player["Gold"].ToString());
        return money >= amount;
    }

    //================================================================
}
