/*
 * A unit is a Building or an Entity; Unknown is 0, the default.
 */
namespace TowerDefence.Units
{
	public enum GameUnitType
	{
		Unknown = 0,
		Building = 1,
		Entity = 2
	}
}
