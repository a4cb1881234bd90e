/*
 * Keeps the list of game buildings. On construction it registers itself with the game handler as a
 * state delegate and collects the Building component of each scene object carrying the building
 * tag. OnBuildingCreated adds later buildings, wires them to the game handler and the GUI building
 * delegate, and asks the technical level manager to update.
 */
using UnityEngine;
using System.Collections.Generic;
using TowerDefence;
using TowerDefence.Core;


namespace TowerDefence.Units
{
	public class BuildingHandler:IGameStateDelegate, IBuildingHandler 
	{
		public BuildingHandler ()
		{
			GameHandler.GetInstance().AddGameStateDelegates(this);
			GameHandler handler=GameHandler.GetInstance();
			GameObject[] buildingObjects=GameObject.FindGameObjectsWithTag(StaticVariables.BuildingTagName);
			foreach(GameObject buildingObject in buildingObjects)
			{
				Building	building=	buildingObject.GetComponent<Building>();
				building.AddGameUnitDelegate(handler);
				gameBuildings.Add(building);
			}
		}

		/// <summary>
		/// Holds both the buildings found in the scene at construction and the ones reported later
		/// through OnBuildingCreated.
		/// </summary>
		private	List<IBuilding> gameBuildings=new List<IBuilding>();

		public List<IBuilding> Buildings 
		{
			get { return gameBuildings;}
		}

		public void OnBuildingCreated(IBuilding building)
		{
			building.AddGameUnitDelegate(GameHandler.GetInstance());
			gameBuildings.Add(building);
			building.GameUnit.AddGameUnitDelegate(GUILogic.GetInstance().GetBuildingDelegate());
			// Runs last, after the building is listed and its delegates are attached.
			TechnicalLevelManger.GetInstance().TryUpdate(building);
		}

		/// <summary>
		/// Both game state callbacks are empty; the handler is subscribed but does not react to
		/// them.
		/// </summary>
		public void OnGameStateChanged(GameState oldGameState, GameState newGameState)
		{
		}

		public void OnGameTechnicalLevelChanged (GameTechnicalLevel techLevel)
		{
		}

		void dissolveUnits (IBuilding building)
		{
			while (building.VillagersCount>0)
			{
				VillagersManager.GetInstance ().ScheduleGoOutTower (building);
			}
		}
	}
}
