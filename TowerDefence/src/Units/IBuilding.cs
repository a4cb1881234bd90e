/*
 * Lets other code drive any building through one contract: its scene object and unit, type, grid
 * cell, health, build stages and upgrades, and its villagers, whose places can be checked,
 * reserved, taken and freed.
 */
using UnityEngine;

namespace TowerDefence.Units
{
	public interface IBuilding
	{
		GameObject GameObject { get; }
		IGameUnit GameUnit { get; }
		BuildingType BuildingType { get; }
		BuildingInternalState InternalState { get; set; }
		GridCell GridCell { get; }
		int Health { get; set; }
		int MaxHealth { get; }
		int VillagersCount { get; }
		int CreationStageIndex { get; set; }

		void AddGameUnitDelegate(IGameUnitDelegate gameUnitDelegate);
		Transform GetEntrance();
		int StageCount();
		void WasBuilt(bool restore);
		void Upgrade();
		bool CanBeUpgraded();
		bool CanContainsBelongsUnits();
		void DestroyByVillager();
		bool CanAddVillager();
		bool CanRemoveVillager();
		void AddVillager(Villager villager);
		void RemoveVillager(Villager villager);
		Villager RemoveVillager();
		void ReservePlaceForVillager();
		void UnReservePlaceForVillager();
	}
}
