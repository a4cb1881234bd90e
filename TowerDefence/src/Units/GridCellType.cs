/*
 * Implicitly numbered 0 to 3, so Building is the default value.
 */
namespace TowerDefence.Units
{
	public enum GridCellType
	{
		Building,
		Bridge,
		Tower,
		Trap
	}
}
