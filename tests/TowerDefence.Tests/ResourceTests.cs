using System;
using System.Collections.Generic;
using System.IO;
using TowerDefence;
using TowerDefence.Core;
using TowerDefence.Save;
using TowerDefence.Units;
using UnityEngine;
using Xunit;

namespace TowerDefence.Tests
{
	public class ResourceTests : IDisposable
	{
		class Told : IGameResourceChangeDelegate
		{
			public List<float> Food = new List<float>();
			public void OnResourceChanged(GameResource resource) { if (resource.Type == GameResourceType.Food) Food.Add(resource.Amount); }
		}

		readonly string dataPath = Path.Combine(Path.GetTempPath(), "td-resource-tests-" + Guid.NewGuid().ToString("N"));

		public ResourceTests()
		{
			Engine.Reset();
			Engine.Echo = false;
			Engine.PersistentDataPath = dataPath;
			Directory.CreateDirectory(dataPath);
		}

		public void Dispose()
		{
			Directory.Delete(dataPath, true);
		}

		static List<GameResource> Food(float amount)
		{
			return new List<GameResource> { new GameResource(GameResourceType.Food, amount) };
		}

		/// <summary>
		/// The managers a session of the game has, with the designer's start food.
		/// </summary>
		static GameResourceManger World(float startFood)
		{
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			GameObject root = new GameObject("GameHandler");
			root.AddComponent<GameHandler>();
			root.AddComponent<GlobalGameContext>();
			root.AddComponent<UpdateContextManager>();
			root.AddComponent<ApplicationManager>();
			root.AddComponent<ESDatabaseManager>();
			GameResourceManger manager = root.AddComponent<GameResourceManger>();
			manager.storage.resources.Add(new GameResource(GameResourceType.Food, startFood));
			return manager;
		}

		[Fact]
		public void DryRunChangesNothingAndEveryRealChangeTellsTheNewTotal()
		{
			var storage = new GameResourceStorage();
			storage.resources.Add(new GameResource(GameResourceType.Food, 10));
			var told = new Told();
			storage.AddResourceDelegate(told);

			Assert.True(storage.RemoveResourceValue(new GameResource(GameResourceType.Food, 10), false));
			Assert.False(storage.RemoveResourceValue(new GameResource(GameResourceType.Food, 11), false));
			Assert.False(storage.RemoveResourceValue(new GameResource(GameResourceType.Crystal, 1), false));
			Assert.Equal(10, storage.ResourceValue(GameResourceType.Food));
			Assert.Equal(new List<float> { 10 }, told.Food);

			Assert.True(storage.RemoveResourceValue(new GameResource(GameResourceType.Food, 4), true));
			Assert.False(storage.RemoveResourceValue(new GameResource(GameResourceType.Food, 7), true));
			storage.AddResourceValue(new GameResource(GameResourceType.Food, 3));

			Assert.Equal(9, storage.ResourceValue(GameResourceType.Food));
			Assert.Equal(new List<float> { 10, 6, 9 }, told.Food);
			Assert.False(storage.IsEmpty(GameResourceType.Food));
			Assert.True(storage.IsEmpty(GameResourceType.Crystal));
		}

		[Fact]
		public void StorageKeepsCopiesNotTheCallersObjects()
		{
			var storage = new GameResourceStorage();
			var price = new GameResource(GameResourceType.Crystal, 3);
			List<GameResource> restored = Food(20);

			storage.AddResourceValue(price);
			storage.AddResourceValue(price);
			storage.ReplaceResources(restored);
			storage.AddResources(restored);
			restored[0].Amount = 1;

			Assert.Equal(3, price.Amount);
			Assert.Equal(40, storage.ResourceValue(GameResourceType.Food));
			Assert.Null(storage.GetGameResource(GameResourceType.Crystal));
			Assert.NotSame(restored[0], storage.GetGameResource(GameResourceType.Food));
		}

		[Fact]
		public void PayTakesThePriceOnceAndUnreserveGivesAReservationBack()
		{
			GameResourceManger manager = World(10);
			var told = new Told();
			manager.AddResourceDelegate(told);

			Assert.True(Invoice.CanBeInvoiced(Food(4)));
			Assert.True(new Invoice(Food(4)).Pay());
			Assert.Equal(6, manager.storage.ResourceValue(GameResourceType.Food));

			var reserved = new Invoice(Food(5));
			Assert.True(reserved.Reserve());
			Assert.True(reserved.Reserve());
			Assert.Equal(1, manager.storage.ResourceValue(GameResourceType.Food));
			reserved.UnReserve();
			reserved.UnReserve();
			Assert.Equal(6, manager.storage.ResourceValue(GameResourceType.Food));

			Assert.True(reserved.Reserve());
			Assert.True(reserved.Pay());
			reserved.UnReserve();
			Assert.Equal(1, manager.storage.ResourceValue(GameResourceType.Food));
			Assert.Equal(new List<float> { 10, 6, 1, 6, 1 }, told.Food);
		}

		[Fact]
		public void ShortFoodChargesNothing()
		{
			GameResourceManger manager = World(10);
			var told = new Told();
			manager.AddResourceDelegate(told);
			var prices = new List<GameResource> { new GameResource(GameResourceType.Food, 4), new GameResource(GameResourceType.Crystal, 1) };

			Assert.False(Invoice.CanBeInvoiced(Food(12)));
			Assert.False(new Invoice(Food(12)).Pay());
			Assert.False(Invoice.CanBeInvoiced(prices));
			Assert.False(new Invoice(prices).Pay());
			Assert.False(new Invoice(prices).Reserve());

			Assert.Equal(10, manager.storage.ResourceValue(GameResourceType.Food));
			Assert.Equal(new List<float> { 10 }, told.Food);
		}

		[Fact]
		public void CarriedFoodIsBankedWhenTheFightEnds()
		{
			GameResourceManger manager = World(10);
			Cave cave = new GameObject("Cave").AddComponent<Cave>();
			Engine.Frame();
			Engine.Frame();

			ResouceHolderFactory.GetInstance().GetDefaultResourceHolder().Push(new ResourcePack(Food(5)));
			GameHandler.GetInstance().SetGameState(GameState.Fighting);
			Assert.Equal(5, cave.Amount());
			Assert.Equal(10, manager.storage.ResourceValue(GameResourceType.Food));
			GameHandler.GetInstance().SetGameState(GameState.Building);

			Assert.Equal(15, manager.storage.ResourceValue(GameResourceType.Food));
			Assert.Equal(0, cave.Amount());
		}

		[Fact]
		public void EachSavedTypeStringGivesItsClass()
		{
			SaveDataFactory factory = SaveDataFactory.GetInstance();

			Assert.IsType<GameResourceManagerSaveData>(factory.Create(GameResourceManagerSaveData.Type(), 0));
			Assert.IsType<GameUnitSaveData>(factory.Create(GameUnitSaveData.Type(), 1));
			Assert.IsType<BuildingSaveData>(factory.Create(BuildingSaveData.Type(), 2));
			Assert.IsType<VillagerSaveData>(factory.Create(VillagerSaveData.Type(), 3));
			ISaveData unknown = factory.Create(null, 4);
			Assert.NotNull(unknown);
			unknown.Apply();
		}
	}
}
