/*
 * Upgrade role: the villager runs by node movement at running speed to the building's entrance,
 * then performs an EntityUpgradeBuildingAction. The role can't be stopped, and after a pause it
 * walks back to the current step's target before it resumes.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TowerDefence.Units
{
	public class UpgradeBuildingRole : TowerDefence.Core.EntityRoleBase
	{
		protected Villager villager;
		protected IBuilding building;
		
		public UpgradeBuildingRole (Villager aVillager, IBuilding aBuilding) : base (aVillager)
		{
			villager = aVillager;
			building = aBuilding;
			canBeStopped = false;
			isNeedToReturnToTheRole = true;
		}
		
		public override void Take (TowerDefence.Units.IRoleHandler aHandler)
		{
			// The list is built before base.Take resets the index to the run step.
			actions = getActions();
			base.Take (aHandler);
		}
		
		public override void Free ()
		{
			villager.Handler.StopHandling(this);
			base.Free ();
			// Cleared after base.Free, which needs the list to stop the current step.
			actions.Clear();
		}
		
		public IBuilding Building{ get{ return building; } }

		protected virtual List<EntityAction> getActions()
		{
			List<EntityAction> result = new List<EntityAction>();
			// Both steps target the same entrance, so the upgrade begins where the run ends.
			result.Add(new EntityMoveAction(villager, EntityActionType.Running, building.GetEntrance(), EntityMovingType.Nodes, villager.RunningSpeed));
			result.Add(new EntityUpgradeBuildingAction(villager, EntityActionType.Building, building));
			return result;
		}
	}
}
