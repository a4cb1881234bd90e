/*
 * A villager that other code sees only through its game unit.
 */
namespace TowerDefence.Units
{
	public interface IVillager
	{
		IGameUnit GameUnit { get; }
	}
}
