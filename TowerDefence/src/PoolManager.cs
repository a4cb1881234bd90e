using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene's object pools by name: "Villagers", "Towers", "Enemies", "Resources" and
/// "Particles", all ready from Awake.
/// </summary>
public class PoolManager : MonoBehaviour
{
	private static PoolManager instance = null;

	private Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

	public void Awake()
	{
		instance = this;
		foreach (string poolName in new string[] { "Villagers", "Towers", "Enemies", "Resources", "Particles" })
		{
			pools.Add(poolName, new SpawnPool(this));
		}
	}

	public static PoolManager GetInstance()
	{
		return instance;
	}

	public Dictionary<string, SpawnPool> Pools
	{
		get { return pools; }
	}
}
