using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TowerDefence.Core;
using TowerDefence.WaveSettings;

namespace TowerDefence
{
	/// <summary>
	/// The hunts: for each technical level and difficulty, the food a hunt puts into the cave and
	/// the enemies it brings. It counts the wave's enemies in the scene and tells its listeners;
	/// when every enemy of the wave has been spawned and the last one is gone, the game goes back
	/// to Building.
	/// </summary>
	public class WaveManager : MonoBehaviour
	{
		/// <summary>
		/// Count enemies made from Prefab, walking Path.
		/// </summary>
		[Serializable]
		public class EnemyGroup
		{
			public GameObject Prefab;
			public int Count;
			public PathManager Path;
		}

		/// <summary>
		/// A hunt of one difficulty. It holds from its technical level up to the level of the next
		/// hunt of that difficulty.
		/// </summary>
		[Serializable]
		public class Wave
		{
			public GameTechnicalLevel TechnicalLevel;
			public WaveLevel Level;
			public GameResource Food = new GameResource(GameResourceType.Food);
			public float SpawnInterval = 1f;
			public List<EnemyGroup> Enemies = new List<EnemyGroup>();
		}

		public List<Wave> Waves = new List<Wave>();

		private static WaveManager instance = null;

		private List<IEnemiesCountListener> listeners = new List<IEnemiesCountListener>();
		private int enemiesAlive;
		private int resourcesInScene;
		private int waveNumber;
		private bool isRunning;
		private bool isSpawning;

		public void Awake()
		{
			instance = this;
		}

		public static WaveManager GetInstance()
		{
			return instance;
		}

		/// <summary>
		/// The enemies of the wave that are spawned and not yet removed.
		/// </summary>
		public int EnemiesAlive
		{
			get { return enemiesAlive; }
		}

		public void AddEnemiesCountListener(IEnemiesCountListener listener)
		{
			if (!listeners.Contains(listener))
				listeners.Add(listener);
		}

		public GameResource GetWaveResources(GameTechnicalLevel level, WaveLevel waveLevel)
		{
			return getWave(level, waveLevel).Food;
		}

		/// <summary>
		/// The cave gets a copy of the hunt's food, so the setting itself never changes.
		/// </summary>
		public void SetupWaveResources(GameTechnicalLevel level, WaveLevel waveLevel)
		{
			GameResource food = GetWaveResources(level, waveLevel);
			Cave.GetInstance().AddResource(new GameResource(food.Type, food.Amount));
		}

		/// <summary>
		/// The first enemy comes at once, each next one SpawnInterval seconds later.
		/// </summary>
		public void StartWave(GameTechnicalLevel level, WaveLevel waveLevel)
		{
			waveNumber++;
			isRunning = true;
			StartCoroutine(spawnWave(getWave(level, waveLevel)));
		}

		public void EnemyWasKilled()
		{
			enemyRemoved();
		}

		public void EnemyStoleFood()
		{
			enemyRemoved();
		}

		/// <summary>
		/// Cave food packs in the scene, carried or lying.
		/// </summary>
		public void ResourcesInScene()
		{
			resourcesInScene++;
		}

		public void ResourcesOutOfScene()
		{
			resourcesInScene--;
		}

		private IEnumerator spawnWave(Wave wave)
		{
			isSpawning = true;
			bool first = true;
			for (int index = 0; index < wave.Enemies.Count; index++)
			{
				for (int serial = 0; serial < wave.Enemies[index].Count; serial++)
				{
					if (!first)
						yield return new WaitForSeconds(wave.SpawnInterval);
					first = false;
					spawn(wave.Enemies[index], index, serial);
				}
			}
			isSpawning = false;
			checkWaveEnd();
		}

		/// <summary>
		/// The enemy starts at the first point of its path and is named uniquely before the pool
		/// sends it OnSpawn, where it registers under its name.
		/// </summary>
		private void spawn(EnemyGroup group, int index, int serial)
		{
			GameObject enemyGo = PoolManager.GetInstance().Pools["Enemies"].Spawn(group.Prefab, group.Path.GetPath()[0], Quaternion.identity);
			enemyGo.name = group.Prefab.name + " " + waveNumber + "-" + index + "-" + serial;

			Enemy enemy = enemyGo.GetComponent<Enemy>();
			enemy.WaveNumber = waveNumber;
			enemy.IndexInWave = index;
			enemy.SerialNumberInIndex = serial;
			enemy.SpawnSettings = new EnemySpawnSettings();
			enemy.SpawnSettings.PathManager = group.Path;

			enemiesAlive++;
			dispatchEnemiesCount();
		}

		private void enemyRemoved()
		{
			enemiesAlive--;
			dispatchEnemiesCount();
			checkWaveEnd();
		}

		/// <summary>
		/// The state changes at the end of the frame, after the last enemy has been despawned.
		/// </summary>
		private void checkWaveEnd()
		{
			if (isRunning && !isSpawning && enemiesAlive == 0)
			{
				isRunning = false;
				GameHandler.GetInstance().UpdateGameState(GameState.Building);
			}
		}

		private void dispatchEnemiesCount()
		{
			foreach (IEnemiesCountListener listener in listeners)
			{
				listener.EnemiesCountInSceneChanged(enemiesAlive);
			}
		}

		/// <summary>
		/// The hunt of that difficulty with the highest technical level not above the given one.
		/// </summary>
		private Wave getWave(GameTechnicalLevel level, WaveLevel waveLevel)
		{
			Wave found = null;
			foreach (Wave wave in Waves)
			{
				if (wave.Level == waveLevel && wave.TechnicalLevel <= level && (found == null || wave.TechnicalLevel > found.TechnicalLevel))
					found = wave;
			}
			return found;
		}
	}
}
