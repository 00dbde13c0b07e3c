// Stand-in of Core GameKit's PoolBoss: pools instances of prefabs by name, reusing despawned (deactivated) ones.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The prefab for a name is the one in the serialized list "prefabs" with that name; when the
/// list has none, Resources.Load&lt;GameObject&gt;(name). Instances are named after their prefab.
/// Spawn reuses a despawned instance of that name before it instantiates a new one; Despawn
/// deactivates an instance and keeps it, under the pool's object, for the next Spawn.
/// The static calls use the PoolBoss that was initialized last (InitOnAwake, also run by Awake),
/// else the first one in the scene; without any, new instances are still made and despawned ones
/// are kept at the root.
/// </summary>
public class PoolBoss : MonoBehaviour
{
	public List<GameObject> prefabs = new List<GameObject>();

	static PoolBoss current;
	static readonly Dictionary<Transform, string> prefabNameOf = new Dictionary<Transform, string>(ReferenceEqualityComparer.Instance);
	static readonly Dictionary<string, List<Transform>> despawned = new Dictionary<string, List<Transform>>();

	bool ready;

	void Awake()
	{
		InitOnAwake();
	}

	public void InitOnAwake()
	{
		current = this;
		ready = true;
	}

	public bool InitReady()
	{
		return ready;
	}

	/// <summary>Spawns under the given parent (at the scene root when null), at that world position and rotation.</summary>
	public static Transform Spawn(string name, Vector3 position, Quaternion rotation, Transform parent)
	{
		Transform instance = TakeDespawned(name);
		if (instance == null)
		{
			GameObject prefab = FindPrefab(name);
			if (prefab == null)
			{
				Debug.LogError("PoolBoss: no prefab named " + name);
				return null;
			}
			GameObject go = (GameObject)Object.Instantiate(prefab, parent);
			go.name = name;
			instance = go.transform;
			prefabNameOf[instance] = name;
		}
		else
		{
			instance.SetParent(parent, true);
		}
		instance.position = position;
		instance.rotation = rotation;
		instance.gameObject.SetActive(true);
		return instance;
	}

	/// <summary>Spawns under the pool's own object.</summary>
	public static Transform SpawnInPool(string name, Vector3 position, Quaternion rotation)
	{
		PoolBoss boss = Current();
		return Spawn(name, position, rotation, boss != null ? boss.transform : null);
	}

	/// <summary>Spawns at the scene root.</summary>
	public static Transform SpawnOutsidePool(string name, Vector3 position, Quaternion rotation)
	{
		return Spawn(name, position, rotation, null);
	}

	/// <summary>Deactivates a pooled instance and keeps it for reuse; anything else is left alone.</summary>
	public static void Despawn(Transform instance)
	{
		if (instance == null)
			return;
		string name;
		if (!prefabNameOf.TryGetValue(instance, out name))
		{
			if (FindPrefab(instance.name) == null)
			{
				Debug.LogWarning("PoolBoss: " + instance.name + " is not in the pool");
				return;
			}
			name = instance.name;
			prefabNameOf[instance] = name;
		}
		List<Transform> idle;
		if (!despawned.TryGetValue(name, out idle))
		{
			idle = new List<Transform>();
			despawned[name] = idle;
		}
		if (idle.Contains(instance))
			return;
		instance.gameObject.SetActive(false);
		PoolBoss boss = Current();
		instance.SetParent(boss != null ? boss.transform : null, false);
		idle.Add(instance);
	}

	/// <summary>Despawns every active instance that the pool made.</summary>
	public static void DespawnAllPrefabs()
	{
		foreach (Transform instance in new List<Transform>(prefabNameOf.Keys))
		{
			if (instance == null)
				prefabNameOf.Remove(instance);
			else if (instance.gameObject.activeSelf)
				Despawn(instance);
		}
	}

	/// <summary>True for an instance that the pool made, or an object named after one of its prefabs.</summary>
	public static bool PrefabIsInPool(Transform instance)
	{
		if (instance == null)
			return false;
		return prefabNameOf.ContainsKey(instance) || FindPrefab(instance.name) != null;
	}

	/// <summary>True when the object exists and is active in the hierarchy (spawned and not despawned).</summary>
	public static bool IsActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	static PoolBoss Current()
	{
		if (current == null)
			current = Object.FindObjectOfType<PoolBoss>();
		return current;
	}

	static GameObject FindPrefab(string name)
	{
		PoolBoss boss = Current();
		if (boss != null)
			foreach (GameObject prefab in boss.prefabs)
				if (prefab != null && prefab.name == name)
					return prefab;
		return Resources.Load<GameObject>(name);
	}

	static Transform TakeDespawned(string name)
	{
		List<Transform> idle;
		if (!despawned.TryGetValue(name, out idle))
			return null;
		while (idle.Count > 0)
		{
			Transform instance = idle[idle.Count - 1];
			idle.RemoveAt(idle.Count - 1);
			if (instance != null)
				return instance;
			prefabNameOf.Remove(instance);
		}
		return null;
	}
}
