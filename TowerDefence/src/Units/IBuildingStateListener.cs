/*
 * Told when a building finishes being built and when it is upgraded.
 */
namespace TowerDefence.Units
{
	public interface IBuildingStateListener
	{
		void OnWasBuilt(IBuilding building);
		void OnWasUpgaded(IBuilding building);
	}
}
