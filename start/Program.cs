// The start: runs the first scene, "Preloader", as the engine would, and signs in with the identity
// of the FACEBOOK_IDENTITY setting ("id;name;email").
using System;
using UnityEngine;

public static class Program
{
	public static int Main()
	{
		EngineHost.Reset();
		Preloader.Register();
		// These register simple scenes that only print when built, as targets for the later scene
		// loads.
		EngineHost.RegisterScene("Tutorial", () => Console.WriteLine("Tutorial scene built"));
		EngineHost.RegisterScene("Home", () => Console.WriteLine("Home scene built"));
		EngineHost.LoadScene("Preloader");
		GameStarter starter = Preloader.Starter;
		EngineHost.Run(1f);
		Console.WriteLine("Preloader loaded, button: " + starter.startBtnLabel.text);

		Console.WriteLine("Click START");
		starter.OnStartGameClicked();
		// Waits up to 2 seconds for OnMeResult to set the flag. With no usable identity, FB.Login
		// reports a cancel and the flag never turns true.
		if (!EngineHost.RunUntil(() => GlobalVaribles.isFacebookLoggedin, 2f)) {
			Console.WriteLine("Sign-in cancelled: no identity in FACEBOOK_IDENTITY");
			return 1;
		}
		EngineHost.Frame();
		Console.WriteLine("Signed in as " + Environment.GetEnvironmentVariable("FACEBOOK_IDENTITY") + ", button: " + starter.startBtnLabel.text);
		// The label changing to START GAME marks loading as done, with 30 seconds allowed.
		if (!EngineHost.RunUntil(() => starter.startBtnLabel.text == "START GAME", 30f)) {
			Console.WriteLine("Loading did not finish, button: " + starter.startBtnLabel.text);
			return 1;
		}
		Console.WriteLine("Player " + ParseHandler.GetUserName() + " loaded, Photon " + PhotonNetwork.connectionState + ", button: " + starter.startBtnLabel.text);

		Console.WriteLine("Click START GAME");
		starter.OnStartGameClicked();
		EngineHost.Frame();
		Console.WriteLine("Loaded scene: " + Application.loadedLevelName);
		// Returns 0 when both clicks went through. Either timed-out wait returns 1 earlier.
		return 0;
	}
}
