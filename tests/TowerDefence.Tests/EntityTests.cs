using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TowerDefence.Core;
using TowerDefence.Player;
using TowerDefence.Units;
using TowerDefence.WaveSettings;
using UnityEngine;
using Xunit;

namespace TowerDefence.Tests
{
	/// <summary>
	/// The rules the waves and villagers rest on: the live count and the end of a wave, the choice of
	/// a villager, the trade lent to it, the moves and the pools.
	/// </summary>
	public class EntityTests : SceneTest
	{
		/// <summary>
		/// Keeps every reported count in order with repeats, so the whole sequence of rises and
		/// falls can be compared.
		/// </summary>
		class Counter : IEnemiesCountListener
		{
			public List<int> Told = new List<int>();
			public void EnemiesCountInSceneChanged(int enemiesAlive) { Told.Add(enemiesAlive); }
		}

		/// <summary>
		/// OnSpawn notes whether the object it is handed is its own, and OnDespawn notes whether
		/// its object was still active when it was told.
		/// </summary>
		public class Probe : MonoBehaviour
		{
			public List<string> Heard = new List<string>();
			IEnumerator OnSpawn(GameObject go) { Heard.Add(go == gameObject ? "spawn" : "spawn of another"); yield break; }
			IEnumerator OnDespawn() { Heard.Add("despawn while active " + gameObject.activeSelf); yield break; }
		}

		[Fact]
		public void AWaveSpawnsItsEnemiesOneByOneTellsTheCountAndEndsOnlyOnceAllCameAndTheLastIsGone()
		{
			Start();
			WaveManager waves = WaveManager.GetInstance();
			GameHandler game = GameHandler.GetInstance();
			var counter = new Counter();
			waves.AddEnemiesCountListener(counter);
			// The counter is added twice, so a count that is reported twice would show up in the
			// list.
			waves.AddEnemiesCountListener(counter);
			// The easy hunt of the highest level not above the fifth: the third's.
			Assert.Equal(90f, waves.GetWaveResources(GameTechnicalLevel.Fifth, WaveLevel.Easy).Amount);

			// Three pygmies two seconds apart, the first at once at the path's start.
			game.SetGameState(GameState.Fighting);
			waves.StartWave(GameTechnicalLevel.Zero, WaveLevel.Easy);
			// Of the three pygmies, only the first is there at once.
			Assert.Equal(1, waves.EnemiesAlive);
			Assert.True(Host.Find("Pygmy 1-0-0").transform.position == Host.Find("Waypoint0").transform.position);
			// The only live enemy steals food, so the count drops to 0. Two pygmies are still to
			// come, so the wave must not end.
			waves.EnemyStoleFood();
			Play("wait 0.1");
			Assert.Equal(GameState.Fighting, game.GetGameState());

			Play("wait 4");
			// The enemy lines are cut at " at " to leave the names: all three pygmies are listed
			// in spawn order, while the live count is 2.
			Assert.Equal(new[] { "Pygmy 1-0-0", "Pygmy 1-0-1", "Pygmy 1-0-2" }, Lines("enemy ").Select(l => l.Split(" at ")[0].Substring("enemy ".Length)));
			Assert.Equal(2, waves.EnemiesAlive);
			waves.EnemyWasKilled();
			waves.EnemyWasKilled();
			// Each change is reported once despite the double add: 1 at the first spawn, 0 when it
			// stole food, 1 and 2 as the others came, then 1 and 0 for the two kills.
			Assert.Equal(new[] { 1, 0, 1, 2, 1, 0 }, counter.Told);
			Assert.Equal(GameState.Fighting, game.GetGameState());
			// The end comes a frame later. The state is still Fighting right after the last kill
			// and is Building 0.1 seconds on.
			Play("wait 0.1");
			Assert.Equal(GameState.Building, game.GetGameState());
		}

		[Fact]
		public void EachEnemyWalksWithItsOwnStepsAndOneHitNearThePathsEndGoesOnToIt()
		{
			Start();
			Build("HunterHut", "BuildButton", 25);
			Build("TowerCell1A", "BastionButton", 25);
			Play("click HunterButton1", "wait 0.5", "click MiddleButton", "wait 12");
			// Each pair gives an enemy name prefix and the steps clip it must carry in place of
			// the shared WalkingAnimation.
			foreach (string[] kind in new[] { new[] { "ThickPygmy", "SlowSteps" }, new[] { "Panther", "CrouchingSteps" }, new[] { "CaveBear", "NormalSteps" } })
			{
				Animation walk = Engine.SceneObjects.First(go => go.name.StartsWith(kind[0] + " ")).GetComponent<Enemy>().anim;
				Assert.NotNull(walk.GetClip(kind[1] + "Animation"));
				Assert.Null(walk.GetClip("WalkingAnimation"));
			}

			Enemy first = Engine.SceneObjects.First(go => go.name.StartsWith("ThickPygmy ")).GetComponent<Enemy>();
			// Waits in half-second steps, at most 100 of them, until the thick pygmy is past x
			// -34.
			for (int i = 0; i < 100 && first.transform.position.x > -34f; i++) Play("wait 0.5");
			float x = first.transform.position.x;
			// With GetDamageAnimationBarrier at 1, one hit must not stop the walk: two seconds
			// later x is lower still.
			first.GetDamageAnimationBarrier = 1f;
			first.Hit(1);
			Play("wait 2");
			Assert.True(first.transform.position.x < x);
		}

		[Fact]
		public void ATowersShooterPausesWhenItsRangeEmptiesAndAStrongestFirstTowerAimsAtDyingEnemies()
		{
			Start();
			Build("HunterHut", "BuildButton", 25);
			Build("TowerCell1A", "BastionButton", 25);
			Play("click HunterButton1", "wait 0.5", "click EasyButton", "wait 1");
			Build("TowerCell1A", "PlusButton", 5);
			Bastion bastion = Host.Find("Bastion(Clone)").GetComponent<Bastion>();
			// The tower's range check stops when its range empties, and the shooter pauses with it.
			bool checking = false;
			// Runs up to 3000 frames until the range check has been seen running and then has
			// stopped. Checking remembers that it ran, so a tower that never checked its range
			// cannot pass.
			for (int i = 0; i < 3000 && !(checking && !bastion.IsInvoking(TowerBase.CHECK_RANGE_TAG)); i++)
			{
				checking |= bastion.IsInvoking(TowerBase.CHECK_RANGE_TAG);
				Engine.Frame();
			}
			Assert.True(checking && bastion.Handler.Shooter.IsPaused);

			// Enemies killed while already leaving stay in range with no health left.
			for (int i = 0; i < 60 && bastion.inRange.Count == 0; i++) Play("wait 1");
			// Waits up to 60 seconds for an enemy to come into range. It then zeroes every health
			// there, so under Strongest all tie and the first in inRange must still be aimed at.
			foreach (Enemy enemy in bastion.inRange) enemy.Health = 0;
			bastion.shootOrder = TowerBase.ShootOrder.Strongest;
			bastion.GetTargets();
			Assert.Same(bastion.inRange[0].transform, bastion.currentTarget);
		}

		[Fact]
		public void ANewAnimationEndsTheOneItCutsShortAtOnce()
		{
			GameObject go = new GameObject("Dancer");
			go.AddComponent<Animation>();
			Entity dancer = go.AddComponent<Entity>();
			var heard = new List<string>();
			// The half-second clip gets one frame, and then the three-second clip cuts it short.
			dancer.PlayAnimation(SceneKit.Clip("Short", 0.5f), ok => heard.Add("short"));
			Engine.Frame();

			dancer.PlayAnimation(SceneKit.Clip("Long", 3f), ok => heard.Add("long"));
			Engine.Run(0.5f);
			// Half a second on, only the cut-short clip has reported and the long one still plays;
			// it reports after three more seconds.
			Assert.Equal(new[] { "short" }, heard);
			Assert.True(dancer.anim.isPlaying);

			Engine.Run(3f);
			Assert.Equal(new[] { "short", "long" }, heard);
		}

		[Fact]
		public void TheClosestFreeVillagerIsChosenAndABusyOneOnlyWhenAnyWillDo()
		{
			Start();
			VillagersManager manager = VillagersManager.GetInstance();
			Villager man = Host.Find("Man(Clone)").GetComponent<Villager>();
			Villager woman = Host.Find("Woman(Clone)").GetComponent<Villager>();
			Vector3 near = man.transform.position;
			// Looking from each villager's own position gives that villager.
			Assert.Same(man, manager.GetClosestFreeEntity(near));
			Assert.Same(woman, manager.GetClosestFreeEntity(woman.transform.position));

			// A role that cannot be stopped keeps its villager busy.
			man.StartNewRole(new CreateBuildingRole(man, null));
			// The role, even with a null building, makes the man busy. The free search then skips
			// him, but GetClosestEntity with false still returns him.
			Assert.Same(woman, manager.GetClosestFreeEntity(near));
			Assert.Same(man, manager.GetClosestEntity(near, false));

			woman.StartNewRole(new CreateBuildingRole(woman, null));
			// With both busy, the free search gives null rather than a busy villager.
			Assert.Null(manager.GetClosestFreeEntity(near));
		}

		[Fact]
		public void ALentTradeIsGivenBackOnceSoTheVillagersOwnTradeAndToolsReturn()
		{
			Start();
			Build("HunterHut", "BuildButton", 25);
			Build("TowerCell1A", "BastionButton", 25);
			// The man builds the garden, so the tower takes the hunter, whose spear shows her own trade.
			Build("Garden1", "BuildButton", 1);
			Play("click HunterButton1", "wait 0.5", "click EasyButton", "wait 1");
			// The fight's haulers lent the builder nothing, so they take nothing back.
			Assert.Contains(Lines("villager Man"), l => l.EndsWith("CreateBuildingRole, StoneHammer"));

			// PlusButton puts a villager into the tower, and the woman takes up
			// BastionShooterRole.
			Build("TowerCell1A", "PlusButton", 35);
			Assert.Contains(Lines("villager Woman"), l => l.Contains("BastionShooterRole"));
			// Let go by the tower, then by the haulers when the fight ends, however often each played.
			Build("TowerCell1A", "MinusButton", 3);
			// Waits in 10-second steps, at most 20 of them, for the fight to end.
			for (int i = 0; i < 20 && GameHandler.GetInstance().GetGameState() == GameState.Fighting; i++) Play("wait 10");

			// She is back in her own trade and holds her spear again.
			Assert.Contains(Lines("villager Woman"), l => l.EndsWith("HunterHutVillagerRole, Spear"));
		}

		[Fact]
		public void AMoveArrivesOnceFacingItsWayAndCancelStopsIt()
		{
			Entity walker = new GameObject("Walker").AddComponent<Entity>();
			var heard = new List<bool>();
			walker.DoCommand(new MoveHOTweenGameUnitCommand(walker, new Vector3(0f, 0f, 2f), 3f, ok => heard.Add(ok)));
			Engine.Frame();
			// After one frame the walker is between z 0 and z 2 and already faces +z, its way of
			// travel.
			Assert.True(walker.transform.position.z > 0f && walker.transform.position.z < 2f);
			Assert.True(walker.transform.forward == Vector3.forward);

			Engine.Run(2f);
			Assert.True(walker.transform.position == new Vector3(0f, 0f, 2f));
			// The move arrives exactly and calls back once, with true.
			Assert.Equal(new[] { true }, heard);

			var cancelled = new MoveHOTweenGameUnitCommand(walker, new Vector3(0f, 0f, 20f), 3f, ok => heard.Add(ok));
			walker.DoCommand(cancelled);
			Engine.Run(0.5f);
			// Half a second into a longer move, Cancel stops it past z 2. A second later it has
			// not moved, and the callback has had false once.
			cancelled.Cancel(walker);
			Vector3 stopped = walker.transform.position;
			Engine.Run(1f);
			Assert.True(stopped.z > 2f && walker.transform.position == stopped);
			Assert.Equal(new[] { true, false }, heard);
		}

		[Fact]
		public void AWalkOverNodesFollowsTheLinksAndNoWayLeadsWhereNoneIsLinked()
		{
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
			// Both points lie one unit in -z from West and East. The two nodes are not linked, so
			// no way is found.
			Vector3 from = new Vector3(-10f, 0f, -1f), to = new Vector3(10f, 0f, -1f);
			Assert.False(movement.CanMove(from, to));

			// Joining them only through Bridge, at z 10, opens a way, and the walk must pass it:
			// the largest z reached is 10.
			west.Connect(bridge);
			bridge.Connect(east);
			Assert.True(movement.CanMove(from, to));

			Entity walker = new GameObject("Walker").AddComponent<Entity>();
			walker.transform.position = from;
			bool arrived = false;
			float farthestNorth = 0f;
			walker.DoCommand(new MoveByNodesGameUnitCommand(walker, to, 10f, ok => arrived = ok));
			// At most 200 frames, checking after each one how far in +z the walker has gone.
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
			// The pool manager lives on a GameObject of its own, and its Resources pool is used
			// below.
			new GameObject("Pools").AddComponent<PoolManager>();
			var prefab = new GameObject("Pack");
			Engine.MarkPrefab(prefab);
			prefab.AddComponent<Probe>();
			SpawnPool pool = PoolManager.GetInstance().Pools["Resources"];

			GameObject first = pool.Spawn(prefab, new Vector3(1f, 0f, 0f), Quaternion.identity);
			Probe probe = first.GetComponent<Probe>();
			// The spawn message arrives on the next frame, not inside Spawn.
			Assert.Empty(probe.Heard);
			Engine.Frame();
			Assert.Equal(new[] { "spawn" }, probe.Heard);

			pool.Despawn(first);
			// Despawn deactivates the clone. The next Spawn reuses it at the new position, and a
			// second Spawn, with no clone free, makes a new one.
			Assert.False(first.activeSelf);
			GameObject again = pool.Spawn(prefab, new Vector3(5f, 0f, 0f), Quaternion.identity);
			GameObject other = pool.Spawn(prefab, Vector3.zero, Quaternion.identity);
			Engine.Frame();

			Assert.Same(first, again);
			Assert.NotSame(first, other);
			Assert.True(again.activeSelf && again.transform.position == new Vector3(5f, 0f, 0f));
			// OnDespawn saw the clone still active, so it is told before deactivation. The second
			// spawn is the reuse, and the prefab's own Probe hears nothing.
			Assert.Equal(new[] { "spawn", "despawn while active True", "spawn" }, probe.Heard);
			Assert.Empty(prefab.GetComponent<Probe>().Heard);
		}
	}
}
