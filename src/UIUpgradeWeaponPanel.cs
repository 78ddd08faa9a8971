/*
 * Shows a confirmation panel for upgrading one of three weapons, chosen by weaponId. SetContent
 * reads the weapon's level from ParseHandler.player and fills in the labels, cost, attack and
 * glow. UpgradeWeapon shows a loading overlay and sends the upgrade with costs worked out from the
 * current level. Its callback only sets two flags. Update then refreshes the panel, removes the
 * overlay and broadcasts RefreshOnMessage to WeaponPanel on the next frame.
 */
using System.Collections;
using UnityEngine;

public class UIUpgradeWeaponPanel : MonoBehaviour
{
    public GameObject WeaponPanel;
    public UIButton upgradeBtn;
    public UILabel textLabel;
    public UILabel cashLabel;
    public UILabel gemLabel;
    public UILabel weaponNameLabel;
    public UILabel attacklabel;
    public UILabel plusLabel;
    public UITexture glow1;
    public UITexture glow2;
    public UITexture glow3;
    public UITexture weaponTex;
    public int weaponId;
    public GameObject shinebabyshine;
    /// <summary>
    /// Set by OnUpgradeWeaponFinished; Update clears it after re-running SetContent, so the refresh
    /// happens once per finished upgrade.
    /// </summary>
    private bool refresh;
    /// <summary>
    /// Set together with refresh; Update clears it after sending one RefreshOnMessage broadcast to
    /// WeaponPanel's children.
    /// </summary>
    private bool broadcast;

    private void Start()
    {
        
    }

    private void Update()
    {
        // SetContent runs before the shine is switched back on. It may hide this panel if the new
        // level has reached the cap.
        if (refresh)
        {
            SetContent();
            refresh = false;
            StopLoading();
            shinebabyshine.SetActive(true);
        }

        if (broadcast)
        {
            WeaponPanel.BroadcastMessage("RefreshOnMessage");
            broadcast = false;
        }
    }

    public void UpgradeWeapon()
    {
        StartCoroutine(ShowLoading());
        print(getCashCost());
        print(getGemCost());
        shinebabyshine.SetActive(false);
        // Both costs are worked out from the level before the upgrade, so they match the numbers
        // the panel was showing. The result string given to the callback is not read.
        ParseHandler.UpgradeWeapon(weaponId, getCashCost(), getGemCost(), OnUpgradeWeaponFinished);
    }

    public void OnUpgradeWeaponFinished(string result)
    {
        broadcast = true;
        refresh = true;
        print("OnUpgradeWeaponFinished");
    }

    public void SetContent()
    {
        cashLabel.text = getCashCost().ToString();
        gemLabel.text = getGemCost().ToString();
        // Used as the name when weaponId is not 1, 2 or 3. In that case no level is read, so
        // shownLevel stays 0.
        string WeaponName = "BOW";
        switch (weaponId)
        {
            case 1:
                WeaponName = "NINJA STAR";
                break;
            case 2:
                WeaponName = "BOW";
                break;
            case 3:
                WeaponName = "CROSSBOW";
                break;
            default:
                break;
        }
        int currUpgradeLvl = 0;
        int shownLevel = 0;
        if (weaponId == 1)
        {
            currUpgradeLvl = int.Parse(ParseHandler.player["WeaponLevel"].ToString());
            // Stored levels start one above the shown "+N". Stored 1 or 0 shows 0, and stored 7
            // shows +6.
            shownLevel = currUpgradeLvl - 1 <= 0 ? 0 : currUpgradeLvl - 1;
            // The glow only appears after +5. For example, stored level 8 gives shownLevel 7 and
            // alpha 0.066 × 8 = 0.528. Each weapon lights its own glow texture and zeroes the
            // other two.
            if (shownLevel > 5)
            {
                glow2.alpha = 0.066f * currUpgradeLvl;
            }
            glow1.alpha = 0;
            glow3.alpha = 0;
            weaponTex.mainTexture = Resources.Load<Texture>("Sprites/Weapons/weapon01");
            plusLabel.text = "(+" + ParseHandler.settingObj["NinjaStarIncrease"] + ")";
        }

        if (weaponId == 2)
        {
            currUpgradeLvl = int.Parse(ParseHandler.player["Weapon2Level"].ToString());
            shownLevel = currUpgradeLvl - 1 <= 0 ? 0 : currUpgradeLvl - 1;
            if (shownLevel > 5)
            {
                glow1.alpha = 0.066f * currUpgradeLvl;
            }
            glow2.alpha = 0;
            glow3.alpha = 0;
            weaponTex.mainTexture = Resources.Load<Texture>("Sprites/Weapons/weapon02");
            plusLabel.text = "(+" + ParseHandler.settingObj["BowIncrease"] + ")";
        }

        if (weaponId == 3)
        {
            currUpgradeLvl = int.Parse(ParseHandler.player["Weapon3Level"].ToString());
            shownLevel = currUpgradeLvl - 1 <= 0 ? 0 : currUpgradeLvl - 1;
            if (shownLevel > 5)
            {
                glow3.alpha = 0.066f * currUpgradeLvl;
            }
            glow2.alpha = 0;
            glow1.alpha = 0;
            weaponTex.mainTexture = Resources.Load<Texture>("Sprites/Weapons/weapon03");
            plusLabel.text = "(+" + ParseHandler.settingObj["CrossBowIncrease"] + ")";
        }

        // Offers the next shown level. At stored level 7 it reads "TO +7".
        textLabel.text = "WOULD YOU LIKE TO UPGRADE YOUR " + WeaponName + " TO +" + (shownLevel + 1) + "?";

        if (shownLevel > 0)
        {
            weaponNameLabel.text = "+" + shownLevel + " " + WeaponName;
        }
        else
        {
            weaponNameLabel.text = WeaponName;
        }

        attacklabel.text = getCurrAtk().ToString();

    // At shown +15 or more, the button is disabled and the panel hides itself. This means no
    // further upgrade can be started from it.
    if(shownLevel >= 15)
    {
      upgradeBtn.isEnabled = false;
      gameObject.SetActive(false);
    }
    else
    {
      upgradeBtn.isEnabled = true;
    }
  }

  public void OnClose()
  {
    gameObject.SetActive(false);
  }

  /// <summary>
  /// Gold cost is WeaponGoldPerLevel times the stored level. At level 3 it is three times the
  /// per-level price. Level 0, or an unknown weaponId, costs nothing.
  /// </summary>
  private int getCashCost()
  {
        int currUpgradeLvl = 0;

        if (weaponId == 1)
        {
           currUpgradeLvl = int.Parse(ParseHandler.player["WeaponLevel"].ToString());
        }
        if (weaponId == 2)
        {
           currUpgradeLvl = int.Parse(ParseHandler.player["Weapon2Level"].ToString());
        }
        if (weaponId == 3)
        {
            currUpgradeLvl = int.Parse(ParseHandler.player["Weapon3Level"].ToString());
        }
        
        if (currUpgradeLvl > 0)
        {
            return int.Parse(ParseHandler.priceObj["WeaponGoldPerLevel"].ToString()) * currUpgradeLvl;
        }

        print("Free Gold cost");
        return 0;
  }

    private int getGemCost()
    {
        int currUpgradeLvl = 0;

        if (weaponId == 1)
        {
            currUpgradeLvl = int.Parse(ParseHandler.player["WeaponLevel"].ToString());
        }
        if (weaponId == 2)
        {
            currUpgradeLvl = int.Parse(ParseHandler.player["Weapon2Level"].ToString());
        }
        if (weaponId == 3)
        {
            currUpgradeLvl = int.Parse(ParseHandler.player["Weapon3Level"].ToString());
        }

        if (currUpgradeLvl > 0)
        {
            return int.Parse(ParseHandler.priceObj["WeaponGemPerLevel"].ToString()) * currUpgradeLvl;
        }

        // At level 0, the gem cost depends on WeaponInUse. Any nonzero value costs 20 gems, and 0
        // makes it free.
        int inuse = int.Parse(ParseHandler.player["WeaponInUse"].ToString());

        if (inuse != 0)
        {
            return 20;
        }

        print("Free Gem cost");
        return 0;
    }

    private int getCurrAtk()
  {
        int currUpgradeLvl = 0;

        if (weaponId == 1)
        {
            currUpgradeLvl = int.Parse(ParseHandler.player["WeaponLevel"].ToString());
            // Level 0 is treated as 1, so attack is never shown below the first-level value.
            currUpgradeLvl = currUpgradeLvl <= 0 ? 1 : currUpgradeLvl;
            // Base damage plus the increase per level, minus one for the ninja star only. The
            // float result is truncated by the cast to int.
            return (int)(GlobalVaribles.BaseNinjaStarDmg + (GlobalVaribles.NinjaStarIncrease * currUpgradeLvl)-1);
        }
        if (weaponId == 2)
        {
            currUpgradeLvl = int.Parse(ParseHandler.player["Weapon2Level"].ToString());
            currUpgradeLvl = currUpgradeLvl <= 0 ? 1 : currUpgradeLvl;
            return (int)(GlobalVaribles.BaseBowDmg + (GlobalVaribles.BowIncrease * currUpgradeLvl));
        }
        if (weaponId == 3)
        {
            currUpgradeLvl = int.Parse(ParseHandler.player["Weapon3Level"].ToString());
            currUpgradeLvl = currUpgradeLvl <= 0 ? 1 : currUpgradeLvl;
            return (int)(GlobalVaribles.BaseCrossBowDmg + (GlobalVaribles.CrossBowIncrease * currUpgradeLvl));
        }



        return 0;
  }

  /// <summary>
  /// Loads the loading prefab, parents it under the object named "UI Root (2D)" and scales it by 2.
  /// The object is left in place until StopLoading removes it.
  /// </summary>
  private IEnumerator ShowLoading()
  {
    GameObject loadingObject = Resources.Load("Prefabs/UI/Loading") as GameObject;
	GameObject loading = Instantiate(loadingObject, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
	GameObject root = GameObject.Find("UI Root (2D)");
    loading.transform.parent = root.transform;
    loading.transform.localScale = new Vector3(2.0f,2.0f,2.0f);
	// The coroutine does nothing after this yield. All the setup happens on the first step, inside
	// StartCoroutine.
	yield return new WaitForSeconds(0);
  }

  /// <summary>
  /// Destroys every active object tagged "Loading", whichever panel created it.
  /// </summary>
  public void StopLoading()
  {
    GameObject[] loadings = GameObject.FindGameObjectsWithTag("Loading");
		foreach(GameObject loading in loadings)
		{
			Destroy(loading);
		}
  }
}
