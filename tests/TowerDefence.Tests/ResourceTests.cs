/*
 * Tests the resource store and invoices against the totals they report. The first two tests use a
 * bare storage with a recording delegate: dry-run removals must leave totals and notices alone,
 * and the storage must keep its own copies of what it is given. The last test starts the game
 * through SceneTest and reads the live food total.
 */
using System.Collections.Generic;
using TowerDefence.Core;
using Xunit;

namespace TowerDefence.Tests
{
	public class ResourceTests : SceneTest
	{
		/// <summary>
		/// Records every food amount reported to it, in order, and ignores other resource types.
		/// </summary>
		class Told : IGameResourceChangeDelegate
		{
			public List<float> Food = new List<float>();
			public void OnResourceChanged(GameResource resource) { if (resource.Type == GameResourceType.Food) Food.Add(resource.Amount); }
		}

		static List<GameResource> FoodOf(float amount)
		{
			return new List<GameResource> { new GameResource(GameResourceType.Food, amount) };
		}

		[Fact]
		public void DryRunChangesNothingAndEveryRealChangeTellsTheNewTotal()
		{
			var storage = new GameResourceStorage();
			storage.resources.Add(new GameResource(GameResourceType.Food, 10));
			var told = new Told();
			// Registering reports the current total once, which is why told.Food already holds 10
			// before any change.
			storage.AddResourceDelegate(told);

			Assert.True(storage.RemoveResourceValue(new GameResource(GameResourceType.Food, 10), false));
			Assert.False(storage.RemoveResourceValue(new GameResource(GameResourceType.Food, 11), false));
			Assert.False(storage.RemoveResourceValue(new GameResource(GameResourceType.Crystal, 1), false));
			Assert.Equal(10, storage.ResourceValue(GameResourceType.Food));
			Assert.Equal(new List<float> { 10 }, told.Food);

			// Real removals: 10 − 4 = 6 succeeds; 7 exceeds 6, so it fails and reports nothing;
			// adding 3 then gives 9.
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
			List<GameResource> restored = FoodOf(20);

			storage.AddResourceValue(price);
			storage.AddResourceValue(price);
			// Replacing drops the 3 + 3 crystal and sets food to 20, and adding the same list
			// gives 40.
			storage.ReplaceResources(restored);
			storage.AddResources(restored);
			// This write after the calls must not reach the stored food, just as price must stay
			// at 3.
			restored[0].Amount = 1;

			Assert.Equal(3, price.Amount);
			Assert.Equal(40, storage.ResourceValue(GameResourceType.Food));
			Assert.Null(storage.GetGameResource(GameResourceType.Crystal));
		}

		[Fact]
		public void PayTakesThePriceOnceOrNothingAndUnreserveGivesAReservationBack()
		{
			// The started game holds 250 food, and every later total is counted from that.
			Start();
			var shortOfCrystal = new List<GameResource> { new GameResource(GameResourceType.Food, 4), new GameResource(GameResourceType.Crystal, 1) };
			Assert.False(new Invoice(shortOfCrystal).Pay());
			Assert.False(new Invoice(shortOfCrystal).Reserve());
			Assert.Equal(250, Food);

			Assert.True(new Invoice(FoodOf(4)).Pay());
			Assert.Equal(246, Food);

			var reserved = new Invoice(FoodOf(5));
			Assert.True(reserved.Reserve());
			// A second Reserve takes nothing more, so 250 − 4 − 5 = 241.
			Assert.True(reserved.Reserve());
			Assert.Equal(241, Food);
			reserved.UnReserve();
			reserved.UnReserve();
			Assert.Equal(246, Food);

			Assert.True(reserved.Reserve());
			// Paying a reserved invoice takes nothing more, and UnReserve after Pay gives nothing
			// back.
			Assert.True(reserved.Pay());
			reserved.UnReserve();
			Assert.Equal(241, Food);
		}
	}
}
