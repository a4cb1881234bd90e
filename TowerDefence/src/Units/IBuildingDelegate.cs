/*
 * Receives a building's construction progress each time it changes, with the building.
 */
namespace TowerDefence.Units
{
	public interface IBuildingDelegate
	{
		void OnBuildProgressChenged(IBuilding building, float progress);
	}
}
