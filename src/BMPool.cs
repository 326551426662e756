using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of prefab instances by name: warmed-up and released items wait inactive and are handed out
/// again before new instances are made.
/// </summary>
public static class BMPool
{
	static Dictionary<string, List<GameObject>> free = new Dictionary<string, List<GameObject>>();
	static Dictionary<GameObject, string> issued = new Dictionary<GameObject, string>();
	static GameObject root;

	/// <summary>Makes count inactive instances kept in the pool.</summary>
	public static void WarmUpItem(string name, int count)
	{
		for (int i = 0; i < count; i++)
		{
			GameObject go = Create(name);
			go.SetActive(false);
			Keep(name, go);
		}
	}

	/// <summary>A pooled instance, else a new one; parented under parent and active.</summary>
	public static GameObject GetItem(string name, Transform parent)
	{
		List<GameObject> list = Free(name);
		list.RemoveAll(g => g == null);
		GameObject go;
		if (list.Count > 0)
		{
			go = list[list.Count - 1];
			list.RemoveAt(list.Count - 1);
		}
		else
			go = Create(name);
		go.transform.SetParent(parent, false);
		go.SetActive(true);
		issued[go] = name;
		return go;
	}

	/// <summary>Takes an item back: inactive, under the pool, ready for the next GetItem.</summary>
	public static void ReleaseItem(GameObject go)
	{
		if (go == null)
			return;
		string name;
		if (!issued.TryGetValue(go, out name))
			name = go.name;
		issued.Remove(go);
		go.SetActive(false);
		Keep(name, go);
	}

	static GameObject Create(string name)
	{
		GameObject go = Object.Instantiate(Resources.Load<GameObject>(name));
		go.name = name;
		return go;
	}

	static void Keep(string name, GameObject go)
	{
		if (root == null)
		{
			// After an engine reset every pooled object is gone.
			free.Clear();
			issued.Clear();
			root = new GameObject("~BMPool");
		}
		go.transform.SetParent(root.transform, false);
		Free(name).Add(go);
	}

	static List<GameObject> Free(string name)
	{
		List<GameObject> list;
		if (!free.TryGetValue(name, out list))
			free[name] = list = new List<GameObject>();
		return list;
	}
}
