/*
 * Keeps the list of buildings and is told when a new one is created.
 */
using System.Collections.Generic;

namespace TowerDefence.Units
{
	public interface IBuildingHandler
	{
		List<IBuilding> Buildings { get; }
		void OnBuildingCreated(IBuilding building);
	}
}
