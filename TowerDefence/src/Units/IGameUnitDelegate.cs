/*
 * Told when the mouse clicks, enters or leaves a game unit.
 */
namespace TowerDefence.Units
{
	public interface IGameUnitDelegate
	{
		void OnMouseClick(IGameUnit gameUnit);
		void OnMouseEnter(IGameUnit gameUnit);
		void OnMouseLeave(IGameUnit gameUnit);
	}
}
