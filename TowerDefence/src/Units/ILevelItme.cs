namespace TowerDefence.Units
{
	/// <summary>
	/// An item shown or hidden with the technical level it is tagged with.
	/// </summary>
	public interface ILevelItme
	{
		GameTechnicalLevel Level { get; }

		bool IsHidden();
		void Show();
		void Hide();
	}
}
