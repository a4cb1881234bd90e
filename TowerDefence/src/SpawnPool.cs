using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawn reuses a despawned clone of the prefab, or makes a new one, and sends it OnSpawn(its
/// GameObject) at the end of the frame, once the spawner has named and set it up. Despawn sends
/// OnDespawn and then deactivates the object until it is spawned again. An IEnumerator result runs
/// as a coroutine.
/// </summary>
public class SpawnPool
{
	private MonoBehaviour owner;
	private Dictionary<GameObject, GameObject> prefabs = new Dictionary<GameObject, GameObject>();
	private Dictionary<GameObject, List<GameObject>> despawned = new Dictionary<GameObject, List<GameObject>>();

	public SpawnPool(MonoBehaviour anOwner)
	{
		owner = anOwner;
	}

	public GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		GameObject instance = null;
		List<GameObject> free;
		if (despawned.TryGetValue(prefab, out free))
		{
			while (instance == null && free.Count > 0)
			{
				instance = free[free.Count - 1];
				free.RemoveAt(free.Count - 1);
			}
		}

		if (instance == null)
		{
			instance = (GameObject)Object.Instantiate(prefab, position, rotation);
			prefabs.Add(instance, prefab);
		}
		else
		{
			instance.transform.position = position;
			instance.transform.rotation = rotation;
			instance.SetActive(true);
		}

		owner.StartCoroutine(sendOnSpawn(instance));
		return instance;
	}

	/// <summary>
	/// An object this pool did not make is only deactivated.
	/// </summary>
	public void Despawn(GameObject instance)
	{
		GameObject prefab;
		bool known = prefabs.TryGetValue(instance, out prefab);
		if (known && despawned.ContainsKey(prefab) && despawned[prefab].Contains(instance))
			return;

		instance.SendMessage("OnDespawn", SendMessageOptions.DontRequireReceiver);
		instance.SetActive(false);

		if (known)
		{
			if (!despawned.ContainsKey(prefab))
				despawned.Add(prefab, new List<GameObject>());
			despawned[prefab].Add(instance);
		}
	}

	private IEnumerator sendOnSpawn(GameObject instance)
	{
		yield return new WaitForEndOfFrame();

		if (instance != null && instance.activeSelf)
			instance.SendMessage("OnSpawn", instance, SendMessageOptions.DontRequireReceiver);
	}
}
