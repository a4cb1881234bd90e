/*
 * A scene unit that runs the commands passed to DoCommand and reports mouse events to its
 * delegates.
 */
using UnityEngine;

namespace TowerDefence.Units
{
	public interface IGameUnit
	{
		GameObject GameObject { get; }
		GameUnitType Type { get; }

		void AddGameUnitDelegate(IGameUnitDelegate gameUnitDelegate);
		void DoCommand(IGameUnitCommand cmd);
	}
}
