/*
 * Handles one building placement. An invoice over the selected building's prices is reserved to
 * check whether it can be afforded. Build then pays it, takes the grid cell and queues a delayed
 * creation action.
 */
using UnityEngine;
using TowerDefence.Core;


namespace TowerDefence.Units
{
	public class BuildingCreator
	{
		SelectionContext context;
		Invoice invoce;
		private bool canBuild=true;

		public BuildingCreator (SelectionContext aContext)
		{
			context=aContext;
			invoce=new Invoice(context.BuildingInfo.Prices);
		}

		public bool CanBuild()
		{
			return invoce.Reserve ();
		}

		public bool Build (OnBuildingCreationComplite onBuildingCreationComplite)
		{
			
			// When payment fails, the cell is not taken and no action is queued.
			if (!invoce.Pay ())
			{
				return false;
			}
			context.Cell.Take();
			GameHandler.GetInstance().gameObject.BroadcastMessage(GameHandler.ADD_LATE_UPDATE_ACTION_HANDLER, new CreateBuildingAction(onBuildingCreationComplite));
			return true;
		}

		~BuildingCreator ()
		{
			invoce.UnReserve();
		}
	}
}
