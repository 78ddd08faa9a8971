/*
 * Checks the volume and pause panels that UIActions opens from prefab resources. VolumePrefab
 * builds a UIVolume prefab wired to child toggles and buttons and registers it at the path the
 * action loads. The toggle handlers save to PlayerPrefs and set AudioController category volumes,
 * and after a reset a new GameStarter applies the saved values again. The pause fact checks the
 * time scale, leaving the room and the scene changes, all from the same component.
 */
using UnityEngine;
using Xunit;

// J13: sound settings are saved in PlayerPrefs and applied to the audio categories; pause stops time.
public class SoundSettingsTests : GameTest
{
	static void VolumePrefab(string path)
	{
		GameObject prefab = EngineHost.Prefab("Volume");
		UIVolume volume = prefab.AddComponent<UIVolume>();
		volume.sfxToggle = Child<UIToggle>(prefab, "SfxOn");
		volume.sfxToggleOff = Child<UIToggle>(prefab, "SfxOff");
		volume.musicToggle = Child<UIToggle>(prefab, "MusicOn");
		volume.musicToggleOff = Child<UIToggle>(prefab, "MusicOff");
		volume.notificationToggle = Child<UIToggle>(prefab, "NotifOn");
		volume.notificationToggleOff = Child<UIToggle>(prefab, "NotifOff");
		volume.sfxBtn = Child<UIButton>(prefab, "SfxBtn");
		volume.musicBtn = Child<UIButton>(prefab, "MusicBtn");
		volume.notifBtn = Child<UIButton>(prefab, "NotifBtn");
		// The same wired prefab serves both the volume path and the pause path, whichever one a
		// fact registers.
		EngineHost.AddResource(path, prefab);
	}

	[Fact]
	public void TogglesAreSavedAndApplied()
	{
		VolumePrefab("Prefabs/UI/Volume");
		new GameObject("UI Root (2D)");
		New<UIActions>("Actions").OnVolumeClicked();
		EngineHost.Frame();
		UIVolume volume = (UIVolume)Object.FindObjectsOfType(typeof(UIVolume))[0];
		// Sound starts on, so the sfx button shows the on sprite.
		Assert.Equal("btn_On", volume.sfxBtn.normalSprite);

		// Each handler flips its setting once: SFX and MUSIC go to 0, and BLOCK goes to 1 for
		// notifications.
		volume.OnSFX();
		volume.OnMusic();
		volume.OnNotification();
		Assert.Equal(0, PlayerPrefs.GetInt("SFX"));
		Assert.Equal(0, PlayerPrefs.GetInt("MUSIC"));
		Assert.Equal(1, PlayerPrefs.GetInt("BLOCK"));
		// Off sets a category volume of 0.01 rather than 0, and the SFX toggle also covers the
		// Zombie category.
		Assert.Equal(0.01f, AudioController.GetCategoryVolume("SFX"));
		Assert.Equal(0.01f, AudioController.GetCategoryVolume("Zombie"));
		Assert.Equal(0.01f, AudioController.GetCategoryVolume("Music"));
		Assert.Equal("btn_On", volume.notifBtn.normalSprite);

		// The next start applies what was saved.
		AudioController.Reset();
		New<GameStarter>("GameStarter");
		EngineHost.Frame();
		Assert.Equal(0.01f, AudioController.GetCategoryVolume("SFX"));
		Assert.Equal(0.01f, AudioController.GetCategoryVolume("Music"));

		// A second toggle turns SFX back on, so the pref returns to 1 and the volume to full.
		volume.OnSFX();
		Assert.Equal(1, PlayerPrefs.GetInt("SFX"));
		Assert.Equal(1f, AudioController.GetCategoryVolume("SFX"));
	}

	[Fact]
	public void PauseStopsTimeUntilOkAndHomeLeavesTheRoom()
	{
		VolumePrefab("Prefabs/UI/PauseGame");
		new GameObject("UI Root (2D)");
		New<UIActions>("Actions").OnOptionClicked();
		// Time stops as soon as the option is clicked, before any frame runs.
		Assert.Equal(0f, Time.timeScale);
		EngineHost.Frame();
		UIVolume pause = (UIVolume)Object.FindObjectsOfType(typeof(UIVolume))[0];

		pause.OnOKClicked();
		EngineHost.Run(0.2f);
		Assert.Equal(1f, Time.timeScale);
		// Unity's == null is true once an object is destroyed, so OK must remove the panel as well
		// as restore time.
		Assert.True(pause == null);

		PhotonNetwork.ConnectUsingSettings("v0.1");
		EngineHost.Run(0.2f);
		PhotonNetwork.CreateRoom("room");
		EngineHost.Run(0.2f);
		Assert.NotNull(PhotonNetwork.room);
		GlobalVaribles.isNetworkMode = true;
		// Time is stopped again so that Home must restore it while leaving the room.
		Time.timeScale = 0;
		New<UIVolume>("Volume").OnHomeClicked();
		EngineHost.Frame();
		Assert.Null(PhotonNetwork.room);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("Home", Application.loadedLevelName);

		New<UIVolume>("Volume").OnRestart();
		EngineHost.Frame();
		Assert.Equal("GameScene2", Application.loadedLevelName);
	}
}
