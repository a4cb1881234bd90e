using TowerDefence.Conditions;
using TowerDefence.Conditions.DynamicBuildings;
using TowerDefence.Core;
using TowerDefence.Units;
using UnityEngine;
using Xunit;

namespace TowerDefence.Tests
{
	/// <summary>
	/// The rules the platform conditions, the technical level and the grid rest on, set up with the
	/// engine and no frames run (so no Start runs).
	/// </summary>
	public class BuildingTests
	{
		class Listener : IConditionStateListener
		{
			public int Told;
			public void OnConditionStateChanged() { Told++; }
		}

		static void Reset()
		{
			Engine.Reset();
			Engine.Echo = false;
		}

		/// <summary>
		/// A building with its cell on the same object, woken once both are wired.
		/// </summary>
		static T Building<T>(string name) where T : Building
		{
			var go = new GameObject(name);
			go.SetActive(false);
			T building = go.AddComponent<T>();
			if (building is HouseBase house) house.TheCell = go.AddComponent<HouseGridCell>();
			if (building is BridgeBase bridge) bridge.TheCell = go.AddComponent<BridgeGridCell>();
			go.SetActive(true);
			return building;
		}

		/// <summary>
		/// The managers a completed building reaches, and the three platforms with one building of
		/// each kind standing in for all of its kind.
		/// </summary>
		class World
		{
			public Hut Hut = Building<Hut>("Hut");
			public Garden Garden = Building<Garden>("Garden");
			public HunterHut HunterHut = Building<HunterHut>("HunterHut");
			public Stonework Stonework = Building<Stonework>("Stonework");
			public HutTypeTwo HutTypeTwo = Building<HutTypeTwo>("HutTypeTwo");
			public Fireplace Fireplace = Building<Fireplace>("Fireplace");
			public MasonBridge MasonBridge = Building<MasonBridge>("MasonBridge");
			public SimpleBridge SimpleBridge = Building<SimpleBridge>("SimpleBridge");
			public TechnicalLevelManger Levels;

			public World()
			{
				var go = new GameObject("Managers");
				go.SetActive(false);
				go.AddComponent<GameHandler>();
				go.AddComponent<GUILogic>();
				go.AddComponent<BuildingsGlobal>();
				go.AddComponent<GridManager>();
				Levels = go.AddComponent<TechnicalLevelManger>();
				var first = Levels.FirstPlatformContainer;
				first.Hut = Hut; first.Garden = Garden; first.HunterHut = HunterHut;
				first.BridgeToSecondPlatform = MasonBridge; first.BridgeInTheMiddle = SimpleBridge;
				var second = Levels.SecondPlatformContainer;
				second.HutTypeTwo = HutTypeTwo; second.Garden = Garden; second.Stonework = Stonework;
				second.BridgeToThirdPlatform = MasonBridge; second.AdditionalBridgeToFirstPlatform = SimpleBridge;
				var third = Levels.ThirdPlatformContainer;
				third.Hut = Hut; third.Garden = Garden; third.Fireplace = Fireplace;
				third.FirstAdditionalBridgeToFirstPlatform = SimpleBridge; third.SecondAdditionalBridgeToFirstPlatform = SimpleBridge;
				go.SetActive(true);

				// The hunter hut's entrance and its spots, which it links when it is built.
				var entrance = new GameObject("HunterHutEntrance");
				entrance.transform.parent = HunterHut.transform;
				entrance.AddComponent<Node>();
				HunterHut.Entrance = entrance.AddComponent<ActionPoint>();
				var spot = new GameObject("HunterHutSpot");
				spot.transform.parent = HunterHut.transform;
				spot.AddComponent<Node>();
				HunterHut.IdleSitPos_ = HunterHut.IdleStandNearTheBuildingPos_ = HunterHut.IdleStandNearTheFireplacePos_ = spot.transform;
			}
		}

		[Fact]
		public void AHunterHutCompletedAtFirstRaisesTheLevelToSecondAndOtherBuildingsDoNot()
		{
			Reset();
			var world = new World();
			Assert.Equal(GameTechnicalLevel.First, world.Levels.TheLevel);

			Assert.False(world.Levels.TryUpdate(world.Garden));
			world.HunterHut.WasBuilt(false);

			Assert.Equal(GameTechnicalLevel.Second, world.Levels.TheLevel);
			Assert.True(world.HunterHut.TheCell.IsTaken);
		}

		[Fact]
		public void ATowerCellConditionHoldsOnceTheHunterHutIsBuiltAndTellsItsListeners()
		{
			Reset();
			var world = new World();
			var condition = new TowerDefence.Conditions.FirstPlatform.TowerGridCellCondition(null, world.HunterHut);
			var listener = new Listener();
			((ICondition)condition).AddListener(listener);
			((ICondition)condition).AddListener(listener);
			Assert.False(condition.CanBeConstructed());

			world.HunterHut.WasBuilt(false);

			Assert.True(condition.CanBeConstructed());
			Assert.False(condition.CanBeUpgraded(BuildingUpgradeLevel.First));
			Assert.Equal(1, listener.Told);
		}

		[Fact]
		public void ABastionUpgradesOnlyAtTheLevelsItsConditionNames()
		{
			Reset();
			var world = new World();
			var condition = new BastionCondition(null, world.HunterHut, world.Fireplace);
			Assert.False(condition.CanBeConstructed());

			world.HunterHut.IsBuilt = true;
			Assert.True(condition.CanBeConstructed());
			Assert.False(condition.CanBeUpgraded(BuildingUpgradeLevel.First));

			world.Levels.UpdateTo(GameTechnicalLevel.Third);
			Assert.True(condition.CanBeUpgraded(BuildingUpgradeLevel.First));
			Assert.False(condition.CanBeUpgraded(BuildingUpgradeLevel.Second));

			world.Levels.UpdateTo(GameTechnicalLevel.Fifth);
			Assert.True(condition.CanBeUpgraded(BuildingUpgradeLevel.Second));
		}

		[Fact]
		public void AHouseCellCanBuildItsHouseOnlyWhenTheHouseConditionHolds()
		{
			Reset();
			var hut = Building<Hut>("Hut");
			var garden = Building<Garden>("Garden");
			var stonework = Building<Stonework>("Stonework");
			garden.SetCondition(new TowerDefence.Conditions.FirstPlatform.GardenCondition(garden, hut, stonework));

			Assert.Equal(BuildingType.Garden, garden.TheCell.BuildingType);
			Assert.False(garden.TheCell.CanBuild(BuildingType.Garden));
			hut.IsBuilt = true;
			Assert.True(garden.TheCell.CanBuild(BuildingType.Garden));
		}

		[Fact]
		public void AHouseUpgradeRaisesItsLevelOnlyWhileItsConditionAllowsIt()
		{
			Reset();
			var hut = Building<Hut>("Hut");
			var garden = Building<Garden>("Garden");
			var stonework = Building<Stonework>("Stonework");
			garden.SetCondition(new TowerDefence.Conditions.FirstPlatform.GardenCondition(garden, hut, stonework));
			hut.IsBuilt = garden.IsBuilt = true;

			garden.Upgrade();
			Assert.Equal(0, garden.CurrentUpgradeLevel);

			stonework.IsBuilt = true;
			garden.Upgrade();
			garden.Upgrade();
			Assert.Equal(1, garden.CurrentUpgradeLevel);
		}

		[Fact]
		public void TheGridKeepsItsCellsTakenStateAndFindsTheClosestOne()
		{
			Reset();
			var go = new GameObject("Managers");
			go.AddComponent<GUILogic>();
			var grid = go.AddComponent<GridManager>();
			var near = new GameObject("Near").AddComponent<TrapGridCell>();
			var far = new GameObject("Far").AddComponent<TrapGridCell>();
			far.transform.position = new Vector3(10, 0, 0);
			Assert.Null(grid.GetClosestCell(Vector3.zero));

			grid.AddGridCell(near);
			grid.AddGridCell(far);
			Assert.Same(near, grid.GetClosestCell(new Vector3(4, 0, 0)));
			Assert.Same(far, grid.GetClosestCell(new Vector3(6, 0, 0)));

			near.Take();
			Assert.True(near.IsTaken);
			Assert.False(far.IsTaken);
			near.Free();
			Assert.False(near.IsTaken);
		}
	}
}
