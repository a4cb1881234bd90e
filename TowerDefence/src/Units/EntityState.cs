namespace TowerDefence.Units
{
	/// <summary>
	/// Only the type of Entity.EntityState; no member is named.
	/// </summary>
	public enum EntityState
	{
	}
}
