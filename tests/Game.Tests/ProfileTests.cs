/*
 * Checks the profile screen's character and weapon buttons and its five tabs. The signed-in row
 * gives the items in use, and the buttons' sprites show those items first. Clicks save the new
 * choice to the Player row, and each tab click shows one panel and colours its button.
 */
using System;
using UnityEngine;
using Xunit;

// J10: the profile saves the character and weapon clicked, shows the one in use first and colours the tabs.
public class ProfileTests : GameTest
{
	[Fact]
	public void ButtonsSaveTheChoiceReorderAndColourTheTabs()
	{
		SignedIn(values: new (string, object)[] { ("CharacterInUse", 2), ("WeaponInUse", 3) });
		new GameObject("UI Root (2D)");
		UIProfile p = Filled(New<UIProfile>("Profile"));
		Func<UIButton[], string> sprites = b => string.Join(",", Array.ConvertAll(b, x => x.normalSprite));
		EngineHost.Frame();
		// With CharacterInUse 2 and WeaponInUse 3, the first button shows the item in use and the
		// other two follow in ascending order.
		Assert.Equal("spwanBtn02,spwanBtn01,spwanBtn03", sprites(new[] { p.c1, p.c2, p.c3 }));
		Assert.Equal("spwanBtn03,spwanBtn01,spwanBtn02", sprites(new[] { p.w1, p.w2, p.w3 }));

		// After the reorder, C3 shows 03, so character 3 is chosen. W2 then shows 01, so weapon 1
		// is saved, as the tuple below checks.
		p.OnC3Clicked();
		Wait(() => p.c1.normalSprite == "spwanBtn03");
		p.OnW2Clicked();
		Wait(() => p.w1.normalSprite == "spwanBtn01");
		Assert.Equal("spwanBtn01,spwanBtn02", sprites(new[] { p.c2, p.c3 }));
		Assert.Equal("spwanBtn02,spwanBtn03", sprites(new[] { p.w2, p.w3 }));
		Assert.Equal((3, 1), (Int(Saved(), "CharacterInUse"), Int(Saved(), "WeaponInUse")));

		UIButton[] tabs = { p.characterBtn, p.weaponBtn, p.towerBtn, p.armorBtn, p.helmetBtn };
		GameObject[] panels = { p.CharacterPanel, p.WeaponPanel, p.TowerPanel, p.ArmorPanel, p.HelmetPanel };
		Action[] clicks = { p.OnCharacterPanelClicked, p.OnWeaponPanelClicked, p.OnTowerPanelClicked, p.OnArmorPanelClicked, p.OnHelmetPanelClicked };
		// After each tab click only its own panel is active and only its button is white; the
		// other tabs take RGBA(103, 88, 62, 255).
		for (int i = 0; i < 5; i++) {
			clicks[i]();
			for (int j = 0; j < 5; j++) {
				Assert.Equal(i == j, panels[j].activeSelf);
				Assert.Equal(i == j ? Util.RGBA(255, 255, 255, 255) : Util.RGBA(103, 88, 62, 255), tabs[j].defaultColor);
			}
		}
	}
}
