namespace TowerDefence.Units
{
	/// <summary>
	/// Each update a unit executes the commands that can execute, then drops those that do not
	/// repeat.
	/// </summary>
	public interface IGameUnitCommand
	{
		bool CanExecute(IGameUnit unit);
		void Execute(IGameUnit unit);
		bool RepeatAgain(IGameUnit unit);
		void Cancel(IGameUnit unit);
	}
}
