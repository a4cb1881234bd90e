/*
 * Tower and trap kinds, numbered in separate consecutive integer ranges.
 */
namespace TowerDefence.Units
{
	public enum TowerType
	{
		Bastion = 8,
		WideBastion,
		Mouth,
		HotRain,
		Unknown,
	}

	public enum TrapType
	{
		/// <summary>
		/// Runs 13 to 16, starting just after TowerType.Unknown at 12.
		/// </summary>
		PricklyBush = 13,
		StoneCollapse,
		Coals,
		Unknown,
	}
}
