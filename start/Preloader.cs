// The start example's host part for the first scene, "Preloader": the objects the engine would load
// from the scene file, created and wired in code. The tests build it the same way.
using UnityEngine;

public static class Preloader
{
	public static GameStarter Starter;

	public static void Register()
	{
		GameObject loading = EngineHost.Prefab("Loading");
		loading.tag = "Loading";
		EngineHost.AddResource("Prefabs/UI/Loading", loading);
		EngineHost.RegisterScene("Preloader", Build);
	}

	public static void Build()
	{
		new GameObject("UI Root (2D)");
		new GameObject("Parse").AddComponent<ParseHandler>();
		new GameObject("PhotonSetup").AddComponent<PhotonSetup>();
		new GameObject("NotificationHandler").AddComponent<NotificationHandler>();
		FacebookHandler facebook = new GameObject("FacebookHandler").AddComponent<FacebookHandler>();

		GameObject start = new GameObject("StartButton");
		GameStarter starter = new GameObject("GameStarter").AddComponent<GameStarter>();
		starter.startBtn = start.AddComponent<UIButton>();
		starter.startBtnAnim = start.AddComponent<Animator>();
		starter.startBtnLabel = new GameObject("Label").AddComponent<UILabel>();
		starter.startBtnLabel.transform.parent = start.transform;
		starter.startBtnLabel.text = "START";
		starter.FBHandler = facebook;
		Starter = starter;
	}
}
