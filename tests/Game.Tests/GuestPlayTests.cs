/*
 * Checks that PlayGuest reaches Home within two frames and that Home's UIGuestMode hides the
 * profile and character buttons.
 */
using UnityEngine;
using Xunit;

// J2: guest play reaches Home, where the profile and character buttons are hidden.
public class GuestPlayTests : GameTest
{
	[Fact]
	public void GuestGoesHomeWithoutProfileButtons()
	{
		// The builder runs during the load, so the buttons are captured here for the asserts.
		GameObject profileBtn = null, characterBtn = null;
		EngineHost.RegisterScene("Home", () => {
			UIGuestMode guest = New<UIGuestMode>("Guest");
			guest.profileBtn = profileBtn = new GameObject("Profile");
			guest.characterBtn = characterBtn = new GameObject("Character");
		});
		New<GameStarter>("GameStarter").PlayGuest();
		EngineHost.Frame();
		EngineHost.Frame();

		Assert.Equal("Home", Application.loadedLevelName);
		Assert.False(profileBtn.activeSelf);
		Assert.False(characterBtn.activeSelf);
	}
}
