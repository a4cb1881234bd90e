/*
 * Resumes an upgrade in two steps: the villager runs to the building's entrance at running speed
 * by node movement, then performs one EntityUpgradeBuildingAction. The role can't be stopped, and
 * after a pause it walks back to its current step.
 */
using System.Collections.Generic;
using TowerDefence.Core;

namespace TowerDefence.Units
{
	public class ResumeUpgradeBuildingRole : EntityRoleBase
	{
		protected Villager villager;
		protected IBuilding building;
		
		public ResumeUpgradeBuildingRole (Villager aVillager, IBuilding aBuilding) : base (aVillager)
		{
			villager = aVillager;
			building = aBuilding;
			canBeStopped = false;
			isNeedToReturnToTheRole = true;
		}
		
		public override void Take (IRoleHandler aHandler)
		{
			// The two steps are built before base.Take so the role starts at the run.
			actions = getActions();
			base.Take (aHandler);
		}
		
		public override void Free ()
		{
			villager.Handler.StopHandling(this);
			base.Free ();
			// Cleared after base.Free, which stops the current step through this list.
			actions.Clear();
		}
		
		public IBuilding Building{ get{ return building; } }
		
		protected virtual List<EntityAction> getActions()
		{
			List<EntityAction> result = new List<EntityAction>();
			// Running to the entrance first means the upgrade starts wherever the villager happens
			// to be.
			result.Add(new EntityMoveAction(villager, EntityActionType.Running, building.GetEntrance(), EntityMovingType.Nodes, villager.RunningSpeed));
			result.Add(new EntityUpgradeBuildingAction(villager, EntityActionType.Building, building));
			return result;
		}
	}
}
