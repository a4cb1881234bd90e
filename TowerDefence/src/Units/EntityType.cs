/*
 * Only Unknown is named; it is 0, the default value.
 */
namespace TowerDefence.Units
{
	public enum EntityType
	{
		Unknown = 0
	}
}
