namespace TowerDefence.Units
{
	/// <summary>
	/// Nodes walks the node graph; HOTween moves in a straight line.
	/// </summary>
	public enum EntityMovingType
	{
		Nodes,
		HOTween
	}
}
