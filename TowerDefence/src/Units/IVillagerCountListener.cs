/*
 * Told when a building's villager count changes; the hunter hut's count drives the hunt buttons.
 */
namespace TowerDefence.Units
{
	public interface IVillagerCountListener
	{
		void VillagersCountChanged(IBuilding building);
	}
}
