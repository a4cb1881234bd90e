namespace TowerDefence.Units
{
	/// <summary>
	/// Free is 0, so a cell starts free.
	/// </summary>
	public enum GridCellState
	{
		Free = 0,
		Taken = 1
	}
}
