/*
 * Receives mouse clicks on a grid cell, and the mouse entering and leaving it.
 */
namespace TowerDefence.Units
{
	public interface ICellDelegate
	{
		void OnMouseClick(GridCell gridCell);
		void OnMouseEnter(GridCell gridCell);
		void OnMouseLeave(GridCell gridCell);
	}
}
