namespace TowerDefence.Units
{
	/// <summary>
	/// Forward runs the path towards the cave, Backward towards the exit.
	/// </summary>
	public enum EnemyMoveDirection
	{
		Forward,
		Backward
	}
}
