/*
 * One weapon card in the weapon screen, chosen by weaponId 1 to 3. SetContent reads the player's
 * level for that weapon and the weapon in use from ParseHandler.player, then sets the title,
 * costs, attack, glow and visible buttons. Unlock and equip requests go to ParseHandler behind a
 * loading overlay; their callbacks only set broadcast. Update then sends RefreshOnMessage to
 * everything under parent, so every card redraws and clears the overlay on a later frame, while
 * upgrades are handed to the shared upgrade panel.
 */
using System.Collections;
using UnityEngine;

public class WeaponSystem : MonoBehaviour
{

    public int weaponId;
    public GameObject unlockBtn;
    public GameObject upgradeBtn;
    public GameObject chooseBtn;
    public GameObject equipLabel;
    public UITexture weaponTex;
    public GameObject locked;
    public GameObject unselected;
    public UILabel goldCost;
    public UILabel gemCost;
    public UILabel atkAdd;
    public UILabel currentAtk;
    public UILabel title;
    public string weaponName;
    public UILabel unlockPrice;
    public UITexture glow;
    public GameObject parent;
    public UIUpgradeWeaponPanel upgradePanel;

    /// <summary>
    /// Both flags are set from callbacks and message handlers and consumed in Update, one frame
    /// apart: broadcast first, then refresh on each receiving card.
    /// </summary>
    private bool refresh = false;
    private bool broadcast = false;

    private Shader grayScaleShader;

    void Start()
    {
        this.SetContent();
    }

    void Update()
    {
        if (refresh)
        {
            this.SetContent();
            refresh = false;
            this.StopLoading();
        }

        if (broadcast)
        {
            this.parent.BroadcastMessage("RefreshOnMessage");
            broadcast = false;
        }
    }

    private void SetContent()
    {
        this.unlockPrice.text = ParseHandler.priceObj["WeaponUnlock"].ToString();
        int level = 0;
        grayScaleShader = Shader.Find("Custom/GreyScale");
        // Any other weaponId leaves level at 0 and the card reads as locked.
        if (weaponId == 1)
        {
            level = int.Parse(ParseHandler.player["WeaponLevel"].ToString());
        }
        if (weaponId == 2)
        {
            level = int.Parse(ParseHandler.player["Weapon2Level"].ToString());
        }
        if (weaponId == 3)
        {
            level = int.Parse(ParseHandler.player["Weapon3Level"].ToString());
        }
        // Level 1 is the base weapon shown without a plus, so level 4 is titled +3, and 0 or
        // negative levels show as 0.
        int shownLevel = (level - 1) <= 0 ? 0 : level - 1;
        this.goldCost.text = this.getCashCost().ToString();
        this.gemCost.text = this.getGemCost().ToString();
        this.currentAtk.text = this.getCurrAtk().ToString();
        int inUse = int.Parse(ParseHandler.player["WeaponInUse"].ToString());
        if (inUse == weaponId)
        {
            equipLabel.SetActive(true);
            this.ColorIn();
        }
        else
        {
            equipLabel.SetActive(false);
            this.GrayOut();
        }
        // With no weapon in use yet, only the choose button shows, overriding unlock and upgrade.
        if (inUse == 0)
        {
            Debug.Log("weaponInUse == 0");
            chooseBtn.SetActive(true);
            unlockBtn.SetActive(false);
            upgradeBtn.SetActive(false);
        }
        else
        {
            chooseBtn.SetActive(false);
            Debug.Log("weaponInUse != 0");
            if (level == 0)
            {
                unlockBtn.SetActive(true);
                upgradeBtn.SetActive(false);
                locked.SetActive(true);
            }
            else
            {
                this.unlockBtn.SetActive(false);
                this.upgradeBtn.SetActive(true);
                locked.SetActive(false);
            }
        }
        // Level 16 and above hide the upgrade button even when it was just shown.
        if (shownLevel >= 15)
        {
            this.upgradeBtn.SetActive(false);
        }

        if (shownLevel > 0)
        {
            title.text = "+" + shownLevel + " " + this.weaponName;
        }
        else
        {
            title.text = this.weaponName;
        }

        if (level > 5)
        {
            // Glow starts above level 5: level 6 gives 5 × 0.066 = 0.33 alpha, and level 16 gives
            // 0.99.
            this.glow.alpha = 0.066f * shownLevel;
        }
    }

    public void GrayOut()
    {
        this.weaponTex.shader = this.grayScaleShader;
        this.unselected.SetActive(true);
    }

    public void ColorIn()
    {
        this.weaponTex.shader = Shader.Find("Unlit/Transparent Colored");
        this.unselected.SetActive(false);
    }

    private int getCashCost()
    {
        int weaponLevel = 0;
        if (weaponId == 1)
        {
            weaponLevel = int.Parse(ParseHandler.player["WeaponLevel"].ToString());
        }
        if (weaponId == 2)
        {
            weaponLevel = int.Parse(ParseHandler.player["Weapon2Level"].ToString());
        }
        if (weaponId == 3)
        {
            weaponLevel = int.Parse(ParseHandler.player["Weapon3Level"].ToString());
        }
        if (weaponLevel > 0)
        {
            // Cost grows linearly with the current level: with 100 per level, level 3 costs 300
            // gold, and a locked weapon costs 0 gold.
            return int.Parse(ParseHandler.priceObj["WeaponGoldPerLevel"].ToString()) * weaponLevel;
        }
        Debug.Log(@"Free Gold cost");
        return 0;
    }

    private int getGemCost()
    {
        int weaponLevel = 0;
        if (weaponId == 1)
        {
            weaponLevel = int.Parse(ParseHandler.player["WeaponLevel"].ToString());
        }
        if (weaponId == 2)
        {
            weaponLevel = int.Parse(ParseHandler.player["Weapon2Level"].ToString());
        }
        if (weaponId == 3)
        {
            weaponLevel = int.Parse(ParseHandler.player["Weapon3Level"].ToString());
        }
        if (weaponLevel > 0)
        {
            return int.Parse(ParseHandler.priceObj["WeaponGemPerLevel"].ToString()) * weaponLevel;
        }
        // A locked weapon costs the WeaponUnlock gem price once some weapon is in use; with none
        // in use the first pick is free.
        int inUse = int.Parse(ParseHandler.player["WeaponInUse"].ToString());
        if (inUse != 0)
        {
            return int.Parse(ParseHandler.priceObj["WeaponUnlock"].ToString());
        }
        Debug.Log(@"Free Gem cost");
        return 0;
    }

    private int getCurrAtk()
    {
        int level = 0;
        if (weaponId == 1)
        {
            level = int.Parse(ParseHandler.player["WeaponLevel"].ToString());
            level = level <= 0 ? 0 : level;
            int shownLevel = (level - 1) <= 0 ? 0 : level - 1;
            // The cast drops any fraction: with base 10, increase 1.5 and level 4, 10 + 1.5 × 3 =
            // 14.5 becomes 14.
            return (int)(GlobalVaribles.BaseNinjaStarDmg + GlobalVaribles.NinjaStarIncrease * shownLevel);
        }
        if (weaponId == 2)
        {
            level = int.Parse(ParseHandler.player["Weapon2Level"].ToString());
            level = level <= 0 ? 0 : level;
            int shownLevel = (level - 1) <= 0 ? 0 : level - 1;
            return (int)(GlobalVaribles.BaseBowDmg + GlobalVaribles.BowIncrease * shownLevel);
        }
        if (weaponId == 3)
        {
            level = int.Parse(ParseHandler.player["Weapon3Level"].ToString());
            level = level <= 0 ? 0 : level;
            int shownLevel = (level - 1) <= 0 ? 0 : level - 1;
            return (int)(GlobalVaribles.BaseCrossBowDmg + GlobalVaribles.CrossBowIncrease * shownLevel);
        }
        return 0;
    }

    public void UnlockWeapon()
    {
        this.StartCoroutine(this.ShowLoading());
        // Costs are computed now, from current levels, before the server call changes them.
        ParseHandler.UnlockWeapon(weaponId, this.getCashCost(), this.getGemCost(), OnUnlockWeaponFinished);
    }

    public void UpgradeWeapon()
    {
        // weaponId is assigned before SetContent so the panel fills in this weapon's data.
        upgradePanel.weaponId = weaponId;
        upgradePanel.SetContent();
        upgradePanel.gameObject.SetActive(true);
    }

    public void OnChangeWeapon()
    {
        int level = 0;
        if (weaponId == 1)
        {
            level = int.Parse(ParseHandler.player["WeaponLevel"].ToString());
        }
        if (weaponId == 2)
        {
            level = int.Parse(ParseHandler.player["Weapon2Level"].ToString());
        }
        if (weaponId == 3)
        {
            level = int.Parse(ParseHandler.player["Weapon3Level"].ToString());
        }
        if (level == 0)
        {
            UIPopup.ShowPopup("Please unlock the weapon first.");
            return;
        }

        this.StartCoroutine(this.ShowLoading());
        // The reply goes to OnUpgradeWeaponFinished, which triggers the same broadcast refresh as
        // an unlock.
        ParseHandler.ChangeWeapon(weaponId, 0, OnUpgradeWeaponFinished);
    }

    public void OnUpgradeWeaponFinished(string result)
    {
        broadcast = true;
        Debug.Log("OnUpgradeWeaponFinished");
    }

    public void OnUnlockWeaponFinished(string result)
    {
        broadcast = true;
        Debug.Log("OnUnlockWeaponFinished");
    }

    public void RefreshOnMessage()
    {
        // Only flags the refresh, so SetContent and StopLoading run in this card's next Update.
        refresh = true;
    }

    /**
     * 游戏中切换武器有可能把 loading 窗口永远放在游戏中造成
     * 游戏无法继续进行崩溃所以才写这样一段函数用来删除所有
     * "Loading" Tag 的 GameObject
     */
    public void StopLoading()
    {
        // Removes every Loading-tagged object in the scene, not just this card's, so one card's
        // refresh also clears overlays started by others.
        var loadings = GameObject.FindGameObjectsWithTag("Loading");
        foreach (var loading in loadings)
        {
            Destroy(loading);
        }
    }

    private IEnumerator ShowLoading()
    {
        GameObject loadingObject = Resources.Load(@"Prefabs/UI/Loading") as GameObject;
        // Spawned under UI Root (2D) at double scale; GameObject.Find returns null if that root is
        // absent, and the parent assignment then throws.
        GameObject loading = Instantiate(loadingObject, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        var root = GameObject.Find(@"UI Root (2D)");
        loading.transform.parent = root.transform;
        loading.transform.localScale = new Vector3(2, 2, 2);
        yield return new WaitForSeconds(0.0f);
    }
}
