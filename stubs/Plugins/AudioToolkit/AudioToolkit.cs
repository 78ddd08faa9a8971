// Stands in for Audio Toolkit: AudioController (no sound; it keeps the category volumes a host can read) and ObjectPoolController (pools for real).
using System.Collections.Generic;
using UnityEngine;

public static class AudioController
{
	static readonly Dictionary<string, float> volumes = new Dictionary<string, float>();

	// No sound is played.
	public static void Play(string name) { }

	public static void PlayMusic(string name) { }

	public static void Stop(string name) { }

	public static void SetCategoryVolume(string category, float volume) { lock (volumes) volumes[category] = volume; }

	// Host: a category's volume (1 until set).
	public static float GetCategoryVolume(string category) { lock (volumes) return volumes.TryGetValue(category, out float v) ? v : 1f; }

	// Host: forgets the volumes.
	public static void Reset()
	{
		lock (volumes)
			volumes.Clear();
	}
}

public static class ObjectPoolController
{
	static readonly Dictionary<GameObject, List<GameObject>> idle = new Dictionary<GameObject, List<GameObject>>();
	static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

	// Reuses an idle copy of the prefab when there is one, else makes a new one.
	public static GameObject Instantiate(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		GameObject obj = TakeIdle(prefab);
		if (obj == null)
			return Make(prefab, position, rotation);
		obj.transform.position = position;
		obj.transform.eulerAngles = rotation.eulerAngles;
		obj.SetActive(true);
		return obj;
	}

	// A pooled object is deactivated and kept for reuse; any other is destroyed.
	public static void Destroy(GameObject obj)
	{
		if (obj != null && prefabOf.TryGetValue(obj, out GameObject prefab)) {
			obj.SetActive(false);
			List<GameObject> list = Idle(prefab);
			if (!list.Contains(obj))
				list.Add(obj);
		} else {
			Object.Destroy(obj);
		}
	}

	// Makes one copy ready (inactive) for the next Instantiate.
	public static void Preload(GameObject prefab)
	{
		GameObject obj = Make(prefab, Vector3.zero, Quaternion.identity);
		obj.SetActive(false);
		Idle(prefab).Add(obj);
	}

	static GameObject Make(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		GameObject obj = (GameObject)Object.Instantiate(prefab, position, rotation);
		prefabOf[obj] = prefab;
		return obj;
	}

	static List<GameObject> Idle(GameObject prefab)
	{
		if (!idle.TryGetValue(prefab, out List<GameObject> list))
			idle[prefab] = list = new List<GameObject>();
		return list;
	}

	// Copies destroyed meanwhile (e.g. by a scene load) are dropped.
	static GameObject TakeIdle(GameObject prefab)
	{
		List<GameObject> list = Idle(prefab);
		while (list.Count > 0) {
			GameObject obj = list[list.Count - 1];
			list.RemoveAt(list.Count - 1);
			if (obj != null)
				return obj;
			prefabOf.Remove(obj);
		}
		return null;
	}
}
