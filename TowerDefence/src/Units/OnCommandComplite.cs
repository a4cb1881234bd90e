namespace TowerDefence.Units
{
	/// <summary>
	/// Called once when an action, animation or move finishes; true means it succeeded.
	/// </summary>
	public delegate void OnCommandComplite(bool successed);
}
