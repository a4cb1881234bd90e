namespace TowerDefence.Units
{
	/// <summary>
	/// None is 0, the state of a building with no job going on; saved with the building.
	/// </summary>
	public enum BuildingInternalState
	{
		None = 0,
		Building = 1,
		Upgrading = 2,
		Destroing = 3
	}
}
