/*
 * Marks a type as an enemy; it requires no members.
 */
namespace TowerDefence.Units
{
	public interface IEnemy
	{
	}
}
