/*
 * Called when a building's creation finishes; successed tells whether it succeeded.
 */
namespace TowerDefence.Units
{
	public delegate void OnBuildingCreationComplite(bool successed);
}
