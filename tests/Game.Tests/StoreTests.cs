/*
 * Checks the store panels that spend Cash and Gold from the Player row. Store signs in with the
 * given values and creates a UI Root (2D) object. Values joins chosen fields of a row, by default
 * every field in Charged, so two rows can be compared as one string. ChargesNothing takes that
 * string from the saved row, runs clicks that should fail, and checks both the popups shown and
 * that neither the cached player nor the saved row changed. The facts buy, equip and upgrade
 * weapons, characters, and tower, armor and helmet items.
 */
using System.Linq;
using Parse;
using UnityEngine;
using Xunit;

// J9: the store's weapons, characters and upgrade items charge the Player row and refresh their labels.
public class StoreTests : GameTest
{
	static readonly string[] Charged = { "Cash", "Gold", "WeaponLevel", "Weapon2Level", "TowerLevel", "ArmorLevel", "HelmetLevel", "Character3Unlock", "CharacterInUse", "WeaponInUse" };

	static void Store(params (string, object)[] values)
	{
		SignedIn(values: values);
		new GameObject("UI Root (2D)");
	}

	static string Values(ParseObject row, params string[] keys) => string.Join(",", (keys.Length > 0 ? keys : Charged).Select(k => row[k]));

	// Clicks that must show these popups and change neither the player nor its stored row.
	static void ChargesNothing(System.Action clicks, params string[] popups)
	{
		string before = Values(Saved());
		clicks();
		// The condition is never true, so this only lets 0.3 s pass for any late save or popup.
		EngineHost.RunUntil(() => false, 0.3f);
		Assert.Equal(popups, Popups());
		// The string is compared against both the cached player and a fresh read of the saved row.
		Assert.Equal(before, Values(ParseHandler.player));
		Assert.Equal(before, Values(Saved()));
	}

	static T Item<T>(string name) where T : UpgradeSystem
	{
		T item = Filled(New<T>(name));
		// The index is the name's last digit less one, so Tower2 gives 1.
		item.index = name[name.Length - 1] - '1';
		return item;
	}

	[Fact]
	public void WeaponsAreChosenUnlockedEquippedAndUpgradedUpToPlus15()
	{
		Store(("Cash", 3300), ("Gold", 26));
		GameObject list = new GameObject("Weapons");
		UIUpgradeWeaponPanel panel = Filled(New<UIUpgradeWeaponPanel>("UpgradePanel"));
		panel.WeaponPanel = list;
		// The panel starts inactive and must be inactive again after the last upgrade.
		panel.gameObject.SetActive(false);
		WeaponSystem[] w = new WeaponSystem[2];
		for (int i = 0; i < 2; i++) {
			w[i] = Filled(Child<WeaponSystem>(list, "Weapon" + (i + 1)));
			(w[i].weaponId, w[i].weaponName, w[i].parent, w[i].upgradePanel) = (i + 1, i == 0 ? "NINJA STAR" : "BOW", list, panel);
		}
		EngineHost.Frame();
		// With nothing bought yet, both weapons show the choose button.
		Assert.True(w[0].chooseBtn.activeSelf && w[1].chooseBtn.activeSelf);

		w[0].UnlockWeapon();
		Wait(() => w[0].equipLabel.activeSelf && w[1].unlockBtn.activeSelf);
		// Unlocking the bow costs 10 gems.
		Assert.Equal("10", w[1].gemCost.text);
		w[1].UnlockWeapon();
		Wait(() => w[1].equipLabel.activeSelf && !w[0].equipLabel.activeSelf);
		w[0].OnChangeWeapon();
		Wait(() => w[0].equipLabel.activeSelf && !w[1].equipLabel.activeSelf);

		w[0].UpgradeWeapon();
		// Upgrading to +1 costs 200 cash and 1 gem.
		Assert.Equal(("200", "1"), (panel.cashLabel.text, panel.gemLabel.text));
		panel.UpgradeWeapon();
		Wait(() => w[0].title.text == "+1 NINJA STAR");
		// Raising WeaponLevel to 15 skips straight to the last upgrade: 3000 cash and 15 gems,
		// shown as +14.
		ParseHandler.player["WeaponLevel"] = 15;
		w[0].UpgradeWeapon();
		Assert.Equal(("3000", "15", "+14 NINJA STAR"), (panel.cashLabel.text, panel.gemLabel.text, panel.weaponNameLabel.text));
		panel.UpgradeWeapon();
		Wait(() => w[0].title.text == "+15 NINJA STAR");
		// At +15 no further upgrade is offered.
		Assert.False(w[0].upgradeBtn.activeSelf || panel.gameObject.activeSelf || panel.upgradeBtn.isEnabled);
		// Cash is 3300 - 200 - 3000 = 100 and Gold is 26 - 10 - 1 - 15 = 0. The saved WeaponLevel
		// 16 is one above the +15 shown.
		Assert.Equal("1,16,1,100,0", Values(Saved(), "WeaponInUse", "WeaponLevel", "Weapon2Level", "Cash", "Gold"));
		// With 100 cash left, the bow's upgrade must fail without charging anything.
		ChargesNothing(() => { w[1].UpgradeWeapon(); panel.UpgradeWeapon(); }, ErrorMSG.CASH_NOT_ENOUGH);
	}

	[Fact]
	public void CharactersAreChosenUnlockedAndEquippedWhileGemsLast()
	{
		Store(("Gold", 30));
		GameObject list = new GameObject("Characters");
		CharacterSystem[] c = new CharacterSystem[3];
		for (int i = 0; i < 3; i++) {
			c[i] = Filled(Child<CharacterSystem>(list, "Character" + (i + 1)));
			(c[i].characterId, c[i].parent) = (i + 1, list);
		}
		EngineHost.Frame();
		Assert.True(c.All(x => x.chooseBtn.activeSelf));

		c[1].OnChangeCharacter();
		// Equipping character 2 first leaves character 1 showing its unlock button, priced at 20
		// gems.
		Wait(() => c[1].equipLabel.activeSelf && c[0].unlockBtn.activeSelf);
		Assert.Equal("20", c[0].gemPriceLabel.text);
		c[0].UnlockCharacter();
		Wait(() => c[0].equipLabel.activeSelf && !c[1].equipLabel.activeSelf && !c[1].unlockBtn.activeSelf);
		c[1].OnChangeCharacter();
		Wait(() => c[1].equipLabel.activeSelf && c[0].chooseBtn.activeSelf);
		// Gold is 30 - 20 = 10 after the one paid unlock.
		Assert.Equal("2,10,True,True", Values(Saved(), "CharacterInUse", "Gold", "Character1Unlock", "Character2Unlock"));
		// Character 3 can't be equipped before it is unlocked, and 10 gems are too few to unlock
		// it.
		ChargesNothing(() => { c[2].OnChangeCharacter(); c[2].UnlockCharacter(); }, "Please unlock the character first.", ErrorMSG.GEM_NOT_ENOUGH);
	}

	[Fact]
	public void UpgradeItemsAreBoughtAtTheirLevelPriceThenEquipped()
	{
		Store(("Cash", 1000), ("Gold", 2));
		UpgradeTower t1 = Item<UpgradeTower>("Tower1"), t2 = Item<UpgradeTower>("Tower2"), t3 = Item<UpgradeTower>("Tower3");
		UpgradeArmor a1 = Item<UpgradeArmor>("Armor1"), a2 = Item<UpgradeArmor>("Armor2");
		UpgradeHelmet h1 = Item<UpgradeHelmet>("Helmet1"), h2 = Item<UpgradeHelmet>("Helmet2");
		EngineHost.Frame();
		// Tower 2 costs 500 cash and no gems and gives a defence of 150.
		Assert.Equal(("500", "0", "150"), (t2.goldPrice.text, t2.gemPrice.text, t2.defenceLabel.text));
		// At the start the first item is equipped, the second can be bought and the third is
		// locked.
		Assert.True(t1.equipLabel.activeSelf && t2.upgradeBtn.activeSelf && t3.lockedIcon.gameObject.activeSelf);

		t2.OnBuyOrEquip();
		// Buying tower 2 equips it and makes tower 3 available to buy.
		Wait(() => t2.equipLabel.activeSelf && !t1.equipLabel.activeSelf && t3.upgradeBtn.activeSelf);
		a1.OnBuyOrEquip();
		Wait(() => a1.equipLabel.activeSelf);
		h1.OnBuyOrEquip();
		Wait(() => h1.equipLabel.activeSelf);
		t1.OnBuyOrEquip();
		Wait(() => t1.equipLabel.activeSelf && !t2.equipLabel.activeSelf);
		// Cash ends at 150, so tower 2, armor 1, helmet 1 and the re-equip of tower 1 cost 850
		// between them, and no gems were spent.
		Assert.Equal("150,2,2,1,1,1,1,1", Values(Saved(), "Cash", "Gold", "TowerLevel", "TowerInUse", "ArmorLevel", "ArmorInUse", "HelmetLevel", "HelmetInUse"));
		// Tower 3 needs more gems than the 2 held, and armor 2 and helmet 2 each cost more than
		// the 150 cash left.
		ChargesNothing(() => { t3.OnBuyOrEquip(); a2.OnBuyOrEquip(); h2.OnBuyOrEquip(); }, "Sorry, gem not enough!", "Sorry, cash not enough!", "Sorry, cash not enough!");
	}
}
