using UnityEngine;
using System.Collections.Generic;

namespace TowerDefence.Units
{
	/// <summary>
	/// Scene singleton that owns the build cells: it keeps their taken state and hands every cell
	/// the GUI's cell delegate, so a click on a cell reaches the menus.
	/// </summary>
	public class GridManager : MonoBehaviour
	{
		private static GridManager instance;

		private List<GridCell> cells = new List<GridCell>();

		public void Awake()
		{
			instance = this;
		}

		public static GridManager GetInstance()
		{
			return instance;
		}

		/// <summary>
		/// A cell added again is ignored, so it never gets the GUI delegate twice.
		/// </summary>
		public void AddGridCell(GridCell cell)
		{
			if (cells.Contains(cell))
			{
				return;
			}
			cells.Add(cell);
			cell.AddDelegate(GUILogic.GetInstance().GetGridCellDelegate());
		}

		public void TookCell(GridCell cell)
		{
			cell.State = GridCellState.Taken;
		}

		public void FreeCell(GridCell cell)
		{
			cell.State = GridCellState.Free;
		}

		/// <summary>
		/// The registered cell nearest to the position, or null when no cell is registered.
		/// </summary>
		public GridCell GetClosestCell(Vector3 position)
		{
			GridCell closest = null;
			float closestDistance = float.MaxValue;
			foreach (GridCell cell in cells)
			{
				float distance = Vector3.Distance(cell.transform.position, position);
				if (distance < closestDistance)
				{
					closest = cell;
					closestDistance = distance;
				}
			}
			return closest;
		}
	}
}
