using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Parse;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a clean state: the engine, the backend, Photon, the sign-in setting and the
// scripts' static state.
public abstract class GameTest
{
	static readonly Type[] StatefulScripts = {
		typeof(GlobalVaribles), typeof(ParseHandler), typeof(ScoreSystem), typeof(GamePlaySystem),
		typeof(UpgradeSystem), typeof(NotificationHandler), typeof(UIPopup), typeof(AutoFade),
	};

	static readonly Dictionary<FieldInfo, object> InitialStatics = StatefulScripts
		.SelectMany(type => type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(field => !field.IsLiteral && !field.IsInitOnly)
		.ToDictionary(field => field, field => field.GetValue(null));

	protected GameTest()
	{
		EngineHost.Reset();
		ParseStore.Reset();
		PhotonHost.Reset();
		AudioController.Reset();
		FB.Logout();
		Environment.SetEnvironmentVariable("FACEBOOK_IDENTITY", null);
		foreach (KeyValuePair<FieldInfo, object> initial in InitialStatics) {
			object value = initial.Value;
			if (value is Array array) {
				value = array.Clone();
			}
			else if (value is System.Collections.IList) {
				value = Activator.CreateInstance(value.GetType());
			}
			initial.Key.SetValue(null, value);
		}
		GameObject popup = EngineHost.Prefab("PopUp");
		UIPopup uiPopup = popup.AddComponent<UIPopup>();
		uiPopup.message = Child<UILabel>(popup, "Message");
		EngineHost.AddResource("Prefabs/UI/PopUp", popup);
		Preloader.Register(); // the Loading prefab, and the first scene for the tests that load it
	}

	protected static T New<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	protected static T Child<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	// Gives each empty GameObject, Transform or widget field of a script a child object of its own.
	public static T Filled<T>(T script) where T : Component
	{
		Type[] kinds = { typeof(GameObject), typeof(Transform), typeof(UILabel), typeof(UIButton), typeof(UITexture), typeof(UISprite), typeof(UISlider), typeof(SpriteRenderer) };
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			if (Array.IndexOf(kinds, f.FieldType) < 0 || f.GetValue(script) as UnityEngine.Object != null)
				continue;
			GameObject child = new GameObject(f.Name);
			child.transform.parent = script.transform;
			f.SetValue(script, f.FieldType == typeof(GameObject) ? child : f.FieldType == typeof(Transform) ? child.transform : child.AddComponent(f.FieldType));
		}
		return script;
	}

	protected static void Wait(Func<bool> done, float seconds = 10f)
	{
		Assert.True(EngineHost.RunUntil(done, seconds), "timed out");
	}

	// A signed-in player: a Player row with the starting values and these changes, the Settings and
	// Prices rows loaded and the game parameters set up.
	protected static ParseObject SignedIn(string email = "me@example.com", string facebookId = "1001", params (string key, object value)[] values)
	{
		ParseObject row = new ParseObject("Player");
		row["Email"] = email;
		row["FacebookID"] = facebookId;
		row["Username"] = email.Split('@')[0];
		foreach (var v in values) {
			row[v.key] = v.value;
		}
		row.SaveAsync().Wait();
		ParseHandler.player = Row("Player", "Email", email);
		ParseHandler.GetSetting();
		ParseHandler.GetPrices();
		Wait(() => GlobalVaribles.isGameSettingDownloaded && GlobalVaribles.isGamePriceDownloaded);
		GlobalVaribles.SetupGameParameters();
		return ParseHandler.player;
	}

	protected static ParseObject Row(string className, string key, object value)
	{
		return ParseStore.Rows(className).Single(r => Equals(r[key], value));
	}

	// The signed-in player's stored row.
	protected static ParseObject Saved()
	{
		return Row("Player", "Email", "me@example.com");
	}

	// Waits until the stored row holds the value, then returns it.
	protected static ParseObject Saved(string key, int value)
	{
		Wait(() => Int(Saved(), key) == value);
		return Saved();
	}

	protected static int Int(ParseObject row, string key)
	{
		return Convert.ToInt32(row[key]);
	}

	protected static List<string> Popups()
	{
		return GameObject.FindObjectsOfType(typeof(UIPopup)).Cast<UIPopup>().Select(p => p.message.text).ToList();
	}
}
