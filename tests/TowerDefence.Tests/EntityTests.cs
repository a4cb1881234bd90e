using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TowerDefence.Core;
using TowerDefence.Units;
using TowerDefence.Units.VillagerProfessions;
using TowerDefence.WaveSettings;
using UnityEngine;
using Xunit;

namespace TowerDefence.Tests
{
	/// <summary>
	/// The rules the waves and villagers rest on: the live count and the end of a wave, the choice of
	/// a villager, the moves and the pools.
	/// </summary>
	public class EntityTests
	{
		class Counter : IEnemiesCountListener
		{
			public List<int> Told = new List<int>();
			public void EnemiesCountInSceneChanged(int enemiesAlive) { Told.Add(enemiesAlive); }
		}

		public class Probe : MonoBehaviour
		{
			public List<string> Heard = new List<string>();
			IEnumerator OnSpawn(GameObject go) { Heard.Add(go == gameObject ? "spawn" : "spawn of another"); yield break; }
			IEnumerator OnDespawn() { Heard.Add("despawn while active " + gameObject.activeSelf); yield break; }
		}

		/// <summary>
		/// A role handler that lends its villager the plain trade and a stone hammer, as the tower
		/// and building handlers do.
		/// </summary>
		class Lender : ProfessinVillagerRoleHandler
		{
			public Lender(Villager villager) { init(villager, villager.SimpleVillagerProfession, EquipmentType.StoneHammer); }
			public void LetGo(Villager villager) { remove(villager); }
		}

		static void Reset()
		{
			Engine.Reset();
			Engine.Echo = false;
		}

		/// <summary>
		/// The game handler with what its LateUpdate reads, and the pools.
		/// </summary>
		static GameHandler Game()
		{
			Camera cam = new GameObject("Camera").AddComponent<Camera>();
			var go = new GameObject("Game Manager");
			go.SetActive(false);
			GameHandler handler = go.AddComponent<GameHandler>();
			go.AddComponent<GlobalGameContext>();
			go.AddComponent<UpdateContextManager>().RaycastCam = cam;
			go.AddComponent<PoolManager>();
			go.SetActive(true);
			return handler;
		}

		/// <summary>
		/// One easy hunt from the first technical level: 60 food and count enemies a second apart.
		/// </summary>
		static WaveManager Waves(PathManager path, int count)
		{
			var prefab = new GameObject("Raider");
			Engine.MarkPrefab(prefab);
			prefab.AddComponent<Enemy>();
			WaveManager waves = new GameObject("Wave Manager").AddComponent<WaveManager>();
			var wave = new WaveManager.Wave { TechnicalLevel = GameTechnicalLevel.First, Level = WaveLevel.Easy, SpawnInterval = 1f };
			wave.Food.Amount = 60f;
			wave.Enemies.Add(new WaveManager.EnemyGroup { Prefab = prefab, Count = count, Path = path });
			waves.Waves.Add(wave);
			return waves;
		}

		static PathManager Path()
		{
			PathManager path = new GameObject("Path").AddComponent<PathManager>();
			path.waypoints = new Transform[2];
			for (int i = 0; i < 2; i++)
			{
				path.waypoints[i] = new GameObject("Waypoint" + i).transform;
				path.waypoints[i].position = new Vector3(30f - 20f * i, 0f, 5f);
			}
			return path;
		}

		static Villager Villager(string name, Vector3 position)
		{
			var go = new GameObject(name);
			go.SetActive(false);
			go.transform.position = position;
			Villager villager = go.AddComponent<Villager>();
			villager.Hoe = Tool<Hoe>(go);
			villager.Spear = Tool<Spear>(go);
			villager.StoneBed = Tool<StoneBed>(go);
			villager.StoneHammer = Tool<StoneHammer>(go);
			go.SetActive(true);
			return villager;
		}

		static T Tool<T>(GameObject owner) where T : EquipmentBase
		{
			var go = new GameObject(typeof(T).Name);
			go.transform.parent = owner.transform;
			return go.AddComponent<T>();
		}

		[Fact]
		public void AWaveSpawnsItsEnemiesOneByOneOnItsPathAndTellsTheCount()
		{
			Reset();
			GameHandler game = Game();
			PathManager path = Path();
			WaveManager waves = Waves(path, 2);
			var counter = new Counter();
			waves.AddEnemiesCountListener(counter);
			waves.AddEnemiesCountListener(counter);
			Assert.Equal(60f, waves.GetWaveResources(GameTechnicalLevel.Third, WaveLevel.Easy).Amount);

			game.SetGameState(GameState.Fighting);
			waves.StartWave(GameTechnicalLevel.First, WaveLevel.Easy);
			Assert.Equal(1, waves.EnemiesAlive);
			Engine.Run(1.2f);

			Assert.Equal(2, waves.EnemiesAlive);
			Assert.Equal(new[] { 1, 2 }, counter.Told);
			List<Enemy> enemies = Engine.SceneObjects.Select(go => go.GetComponent<Enemy>()).Where(e => e != null).ToList();
			Assert.Equal(2, enemies.Count);
			Assert.NotEqual(enemies[0].name, enemies[1].name);
			Assert.All(enemies, e => Assert.Same(path, e.SpawnSettings.PathManager));
			Assert.All(enemies, e => Assert.True(e.transform.position == new Vector3(30f, 0f, 5f)));

			waves.EnemyWasKilled();
			Assert.Equal(1, waves.EnemiesAlive);
			Assert.Equal(1, counter.Told.Last());
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void AWaveEndsInBuildingOnlyOnceAllItsEnemiesCameAndTheLastIsGone()
		{
			Reset();
			GameHandler game = Game();
			WaveManager waves = Waves(Path(), 2);
			game.SetGameState(GameState.Fighting);
			waves.StartWave(GameTechnicalLevel.First, WaveLevel.Easy);

			waves.EnemyStoleFood();
			Engine.Frame();
			Assert.Equal(GameState.Fighting, game.GetGameState());

			Engine.Run(1.2f);
			waves.EnemyWasKilled();
			Assert.Equal(0, waves.EnemiesAlive);
			Assert.Equal(GameState.Fighting, game.GetGameState());
			Engine.Frame();
			Assert.Equal(GameState.Building, game.GetGameState());
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TheClosestFreeVillagerIsChosenAndABusyOneOnlyWhenAnyWillDo()
		{
			Reset();
			VillagersManager manager = new GameObject("Villagers").AddComponent<VillagersManager>();
			Villager near = Villager("Near", new Vector3(1f, 0f, 0f));
			Villager far = Villager("Far", new Vector3(9f, 0f, 0f));
			manager.Register(near);
			manager.Register(far);
			Assert.Same(near, manager.GetClosestFreeEntity(Vector3.zero));

			// A role that cannot be stopped keeps its villager busy.
			near.StartNewRole(new CreateBuildingRole(near, null));
			Assert.Same(far, manager.GetClosestFreeEntity(Vector3.zero));
			Assert.Same(near, manager.GetClosestEntity(Vector3.zero, false));

			far.StartNewRole(new CreateBuildingRole(far, null));
			Assert.Null(manager.GetClosestFreeEntity(Vector3.zero));
		}

		[Fact]
		public void ALentTradeIsGivenBackOnceSoTheVillagersOwnTradeAndToolsReturn()
		{
			Reset();
			Villager villager = Villager("Gardener", Vector3.zero);
			villager.Profession = villager.GardenerVillagerProfession;
			Assert.True(villager.Hoe.gameObject.activeSelf && !villager.Spear.gameObject.activeSelf);
			var role = new EntityRoleBase(villager);
			var lender = new Lender(villager);

			// Paused before it ever played, the role has nothing to give back.
			lender.OnRolePaused(role);
			Assert.Same(villager.GardenerVillagerProfession, villager.Profession);

			// Played again after a pause that gave nothing back, it lends once.
			lender.OnRolePlayed(role);
			lender.OnRolePlayed(role);
			Assert.Same(villager.SimpleVillagerProfession, villager.Profession);
			Assert.True(villager.StoneHammer.gameObject.activeSelf && !villager.Hoe.gameObject.activeSelf);

			// Let go without the role ending, as a tower releases its shooter.
			lender.LetGo(villager);
			Assert.Same(villager.GardenerVillagerProfession, villager.Profession);
			Assert.True(villager.Hoe.gameObject.activeSelf && !villager.StoneHammer.gameObject.activeSelf);
		}

		[Fact]
		public void AMoveArrivesOnceFacingItsWayAndCancelStopsIt()
		{
			Reset();
			Entity walker = new GameObject("Walker").AddComponent<Entity>();
			var heard = new List<bool>();
			walker.DoCommand(new MoveHOTweenGameUnitCommand(walker, new Vector3(0f, 0f, 2f), 3f, ok => heard.Add(ok)));
			Engine.Frame();
			Assert.True(walker.transform.position.z > 0f && walker.transform.position.z < 2f);
			Assert.True(walker.transform.forward == Vector3.forward);

			Engine.Run(2f);
			Assert.True(walker.transform.position == new Vector3(0f, 0f, 2f));
			Assert.Equal(new[] { true }, heard);

			var cancelled = new MoveHOTweenGameUnitCommand(walker, new Vector3(0f, 0f, 20f), 3f, ok => heard.Add(ok));
			walker.DoCommand(cancelled);
			Engine.Run(0.5f);
			cancelled.Cancel(walker);
			Vector3 stopped = walker.transform.position;
			Engine.Run(1f);
			Assert.True(stopped.z > 2f && walker.transform.position == stopped);
			Assert.Equal(new[] { true, false }, heard);
		}

		[Fact]
		public void AWalkOverNodesFollowsTheLinksAndNoWayLeadsWhereNoneIsLinked()
		{
			Reset();
			NodesManager nodes = new GameObject("Nodes").AddComponent<NodesManager>();
			Node west = new GameObject("West").AddComponent<Node>();
			Node east = new GameObject("East").AddComponent<Node>();
			Node bridge = new GameObject("Bridge").AddComponent<Node>();
			west.transform.position = new Vector3(-10f, 0f, 0f);
			east.transform.position = new Vector3(10f, 0f, 0f);
			bridge.transform.position = new Vector3(0f, 0f, 10f);
			nodes.Nodes.Add(west);
			nodes.Nodes.Add(east);
			MovementManager movement = MovementManagerFactory.GetInstance().GetDefaultManager();
			Vector3 from = new Vector3(-10f, 0f, -1f), to = new Vector3(10f, 0f, -1f);
			Assert.False(movement.CanMove(from, to));

			west.Connect(bridge);
			bridge.Connect(east);
			Assert.True(movement.CanMove(from, to));

			Entity walker = new GameObject("Walker").AddComponent<Entity>();
			walker.transform.position = from;
			bool arrived = false;
			float farthestNorth = 0f;
			walker.DoCommand(new MoveByNodesGameUnitCommand(walker, to, 10f, ok => arrived = ok));
			for (int i = 0; i < 200 && !arrived; i++)
			{
				Engine.Frame();
				farthestNorth = Mathf.Max(farthestNorth, walker.transform.position.z);
			}
			Assert.True(arrived && walker.transform.position == to);
			Assert.True(Mathf.Approximately(farthestNorth, 10f));
		}

		[Fact]
		public void APoolReusesADespawnedCloneAndTellsItOfEachSpawnAndDespawn()
		{
			Reset();
			new GameObject("Pools").AddComponent<PoolManager>();
			var prefab = new GameObject("Pack");
			Engine.MarkPrefab(prefab);
			prefab.AddComponent<Probe>();
			SpawnPool pool = PoolManager.GetInstance().Pools["Resources"];

			GameObject first = pool.Spawn(prefab, new Vector3(1f, 0f, 0f), Quaternion.identity);
			Probe probe = first.GetComponent<Probe>();
			Assert.Empty(probe.Heard);
			Engine.Frame();
			Assert.Equal(new[] { "spawn" }, probe.Heard);

			pool.Despawn(first);
			Assert.False(first.activeSelf);
			GameObject again = pool.Spawn(prefab, new Vector3(5f, 0f, 0f), Quaternion.identity);
			GameObject other = pool.Spawn(prefab, Vector3.zero, Quaternion.identity);
			Engine.Frame();

			Assert.Same(first, again);
			Assert.NotSame(first, other);
			Assert.True(again.activeSelf && again.transform.position == new Vector3(5f, 0f, 0f));
			Assert.Equal(new[] { "spawn", "despawn while active True", "spawn" }, probe.Heard);
			Assert.Empty(prefab.GetComponent<Probe>().Heard);
		}
	}
}
