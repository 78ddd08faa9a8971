/*
 * Checks small UI and scene components one at a time under the test engine host. Each fact builds
 * its components with New, wires the fields they read, and then advances frames or calls their
 * handlers. It compares the labels, transforms, sprites and flags that result. The inputs
 * exercised are the player row, elapsed time, the date, key presses, scene loads and a popup
 * callback.
 */
using System;
using UnityEngine;
using Xunit;

// J15: the small screen pieces each show or do what their code says.
public class ScreenPiecesTests : GameTest
{
	[Fact]
	public void MoneyBarAndAvatarShowThePlayerRow()
	{
		SignedIn(values: new (string, object)[] { ("Cash", 120), ("Gold", 9), ("CharacterInUse", 2) });
		UIMoneyBar bar = New<UIMoneyBar>("MoneyBar");
		bar.gemLabel = New<UILabel>("Gem");
		bar.cashLabel = New<UILabel>("Cash");
		UIAvatar avatar = New<UIAvatar>("Avatar");
		avatar.avatarSprite = New<UIButton>("AvatarButton");
		EngineHost.Frame();
		Assert.Equal("9", bar.gemLabel.text);
		Assert.Equal("120", bar.cashLabel.text);
		Assert.Equal("avatar02", avatar.avatarSprite.normalSprite);

		// A change to the cached player row shows up in the bar within one frame.
		ParseHandler.player["Cash"] = 80;
		EngineHost.Frame();
		Assert.Equal("80", bar.cashLabel.text);
	}

	[Fact]
	public void MovingPiecesFollowTimeAndValues()
	{
		UIPinDropAnim pin = New<UIPinDropAnim>("Pin");
		pin.transform.localPosition = new Vector3(5, 10, 0);
		EngineHost.Frame();
		// On its first frame the pin is placed above 700, and within a second it falls back to the
		// y of 10 it was given.
		Assert.True(pin.transform.localPosition.y > 700);
		EngineHost.Run(1f);
		Assert.Equal(10f, pin.transform.localPosition.y, 3);

		UICameraScroll scroll = New<UICameraScroll>("Scroll");
		scroll.cameraTranform = new GameObject("Camera").transform;
		// The slider's two ends move the camera to the two x positions asserted here.
		scroll.OnValueChange(1f);
		Assert.Equal(4.67f, scroll.cameraTranform.position.x, 3);
		scroll.OnValueChange(0f);
		Assert.Equal(-4.788291f, scroll.cameraTranform.position.x, 3);

		Balloon balloon = New<Balloon>("Balloon");
		EngineHost.Frame();
		EngineHost.Frame();
		Assert.Equal(0.1f + 1f / 9.9f, balloon.transform.position.y, 3);
	}

	[Fact]
	public void SizesFollowTheirReferences()
	{
		New<UISprite>("Search").width = 300;
		UISprite self = New<UISprite>("Self");
		self.width = 200;
		self.gameObject.AddComponent<AdjustWidth>();
		EngineHost.Frame();
		// The scale is the Search sprite's width over its own: 300 / 200 = 1.5.
		Assert.Equal(1.5f, self.transform.localScale.x, 3);

		EnergyBarToolkit.UIEnergyBar energy = New<EnergyBarToolkit.UIEnergyBar>("Energy");
		energy.renderer = energy.gameObject.AddComponent<EnergyBarToolkit.EnergyBarRenderer>();
		energy.renderer.screenPosition = new Vector2(30, 60);
		EngineHost.Frame();
		// The position set is scaled by Screen.height / 750, so on a 750-pixel-high screen it
		// stays at (30, 60).
		Assert.Equal(new Vector2(30f * Screen.height / 750, 60f * Screen.height / 750), energy.renderer.screenPosition);
	}

	[Fact]
	public void VisibilityPiecesFollowModeDateAndAnimation()
	{
		// Network mode is set before the frame so the restart button hides itself on start.
		GlobalVaribles.isNetworkMode = true;
		UIAutoHideRestartBtn restart = New<UIAutoHideRestartBtn>("Restart");
		UIChristmas christmas = New<UIChristmas>("Christmas");
		christmas.texture = New<UITexture>("Texture");
		christmas.sprite = new Texture2D(1, 1, TextureFormat.DXT1, false);
		AnimHelper helper = New<AnimHelper>("Helper");
		helper.anim = helper.gameObject.AddComponent<Animator>();
		helper.animName = "type";
		helper.type = 3;
		EngineHost.Frame();

		Assert.False(restart.gameObject.activeSelf);
		DateTime now = DateTime.Now;
		// Only days 19 to 25 of December count; outside them the texture must not be the Christmas
		// sprite.
		bool christmasTime = now.Month == 12 && now.Day > 18 && now.Day < 26;
		Assert.Equal(christmasTime, christmas.texture.mainTexture == christmas.sprite);
		Assert.Equal(3, helper.anim.GetInteger("type"));
		Assert.InRange(helper.anim.speed, 0.6f, 0.7f);
	}

	[Fact]
	public void EscapeQuitsAndKeptObjectsSurviveLoads()
	{
		New<QuitOnEscapeOrBack>("Quit");
		EngineHost.Frame();
		Assert.False(EngineHost.QuitRequested);
		// The key press is read on the frame that follows it.
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame();
		Assert.True(EngineHost.QuitRequested);

		TestDontDestroyOnLoad kept = New<TestDontDestroyOnLoad>("Kept");
		GameObject other = new GameObject("Other");
		EngineHost.LoadScene("Next");
		// Unity's == null is true for destroyed objects, so these checks show which object the
		// scene load destroyed.
		Assert.False(kept == null);
		Assert.True(other == null);
	}

	[Fact]
	public void APopupCallbackRunsOnlyOnItsOwnOk()
	{
		new GameObject("UI Root (2D)");
		int calls = 0;
		// Both popups get OK, yet the count must be one, so the plain popup's OK must not run the
		// other popup's callback.
		UIPopup.ShowPopupWithCallback("Sure?", result => calls++);
		UIPopup.ShowPopup("Done.");
		foreach (UIPopup popup in UnityEngine.Object.FindObjectsOfType(typeof(UIPopup))) {
			popup.OnOKClicked();
		}
		Assert.Equal(1, calls);
	}
}
