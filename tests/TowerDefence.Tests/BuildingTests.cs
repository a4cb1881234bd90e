/*
 * Checks, against the main scene's own buildings and cells, when the platform conditions allow a
 * build or an upgrade, whether the technical level moves after a first build, and how the grid
 * picks a cell. Each test calls Start first. It then either drives the game through Build or sets
 * IsBuilt and the technical level by hand, and reads the result back from a condition, a cell, the
 * screen text or Level. The conditions under test are made here with a null first argument and
 * with the scene's HunterHut and Fireplace components, which are found by object name.
 */
using TowerDefence.Conditions;
using TowerDefence.Conditions.DynamicBuildings;
using TowerDefence.Player;
using TowerDefence.Units;
using UnityEngine;
using Xunit;

namespace TowerDefence.Tests
{
	/// <summary>
	/// The rules the platform conditions, the technical level and the grid rest on, read off the main
	/// scene's own buildings and cells.
	/// </summary>
	public class BuildingTests : SceneTest
	{
		/// <summary>
		/// Counts every call, so a test can tell how often one listener was told of a change.
		/// </summary>
		class Listener : IConditionStateListener
		{
			public int Told;
			public void OnConditionStateChanged() { Told++; }
		}

		/// <summary>
		/// Looks up a scene object by name through Host and takes its T component; if the object
		/// has no T, GetComponent gives null and the test fails at first use.
		/// </summary>
		static T Find<T>(string name) where T : Component
		{
			return Host.Find(name).GetComponent<T>();
		}

		[Fact]
		public void ABuildingOtherThanTheHunterHutCompletedAtFirstLeavesTheLevel()
		{
			Start();

			// The garden is a building other than the hunter hut, and finishing it must leave the
			// level at First.
			Build("Garden1", "BuildButton", 25);

			Assert.Contains("building Garden1 Garden built", Host.Screen());
			Assert.Equal(GameTechnicalLevel.First, Level);
		}

		[Fact]
		public void ATowerCellConditionHoldsOnceTheHunterHutIsBuiltAndTellsItsListenersOnce()
		{
			Start();
			// The condition is made directly, with a null first argument, and is read only through
			// its checks and its listeners.
			var condition = new TowerDefence.Conditions.FirstPlatform.TowerGridCellCondition(null, Find<HunterHut>("HunterHut"));
			var listener = new Listener();
			((ICondition)condition).AddListener(listener);
			((ICondition)condition).AddListener(listener);
			// The hunter hut is not built yet, so the tower cell cannot be constructed.
			Assert.False(condition.CanBeConstructed());

			Build("HunterHut", "BuildButton", 25);

			Assert.True(condition.CanBeConstructed());
			// Once the hut stands, construction holds but the first upgrade still does not.
			Assert.False(condition.CanBeUpgraded(BuildingUpgradeLevel.First));
			// The same listener was added twice and the state changed once, yet it was called only
			// once in all.
			Assert.Equal(1, listener.Told);
		}

		[Fact]
		public void ABastionUpgradesOnlyAtTheLevelsItsConditionNames()
		{
			Start();
			var condition = new BastionCondition(null, Find<HunterHut>("HunterHut"), Find<Fireplace>("Fireplace"));
			Assert.False(condition.CanBeConstructed());

			// IsBuilt is set directly, so no build time passes.
			Find<HunterHut>("HunterHut").IsBuilt = true;
			Assert.True(condition.CanBeConstructed());
			Assert.False(condition.CanBeUpgraded(BuildingUpgradeLevel.First));

			// At Third the first upgrade opens but the second does not; Fifth opens the second as
			// well.
			TechnicalLevelManger.GetInstance().UpdateTo(GameTechnicalLevel.Third);
			Assert.True(condition.CanBeUpgraded(BuildingUpgradeLevel.First));
			Assert.False(condition.CanBeUpgraded(BuildingUpgradeLevel.Second));

			TechnicalLevelManger.GetInstance().UpdateTo(GameTechnicalLevel.Fifth);
			Assert.True(condition.CanBeUpgraded(BuildingUpgradeLevel.Second));
		}

		[Fact]
		public void AHouseCellCanBuildItsHouseOnlyWhenTheHouseConditionHolds()
		{
			Start();
			Garden garden = Find<Garden>("Garden1");
			Assert.True(garden.TheCell.CanBuild(BuildingType.Garden));

			// With Hut1 taken down the garden's house condition fails, so the same cell now
			// refuses the garden.
			Find<Hut>("Hut1").IsBuilt = false;

			Assert.False(garden.TheCell.CanBuild(BuildingType.Garden));
		}

		[Fact]
		public void AHouseUpgradeRaisesItsLevelOnlyWhileItsConditionAllowsIt()
		{
			Start();
			Build("Garden1", "BuildButton", 25);
			Garden garden = Find<Garden>("Garden1");

			// Without the Stonework the upgrade is refused and the level stays 0.
			garden.Upgrade();
			Assert.Equal(0, garden.CurrentUpgradeLevel);

			Find<Stonework>("Stonework").IsBuilt = true;
			// With the Stonework two calls raise the level only to 1, so the condition stops the
			// second call.
			garden.Upgrade();
			garden.Upgrade();
			Assert.Equal(1, garden.CurrentUpgradeLevel);
		}

		[Fact]
		public void TheGridFindsTheCellClosestToAPoint()
		{
			Start();
			GridManager grid = GridManager.GetInstance();

			// The two points differ only in x, and each of them is closest to a different trap
			// cell.
			Assert.Same(Find<GridCell>("TrapCell1"), grid.GetClosestCell(new Vector3(-25f, 0f, 5f)));
			Assert.Same(Find<GridCell>("TrapCell2"), grid.GetClosestCell(new Vector3(1f, 0f, 5f)));
		}
	}
}
