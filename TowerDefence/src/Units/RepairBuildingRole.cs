/*
 * Single-step repair role: the villager is placed at the building's entrance and runs one
 * EntityRepairBuildingAction. The role can't be stopped and has no walk-back after a pause.
 * Completing that one step ends the role.
 */
using System.Collections.Generic;
using TowerDefence.Core;

namespace TowerDefence.Units
{
	public class RepairBuildingRole : EntityRoleBase
	{
		protected Villager villager;
		protected IBuilding building;
		
		public RepairBuildingRole (Villager aVillager, IBuilding aBuilding) : base (aVillager)
		{
			villager = aVillager;
			building = aBuilding;
			canBeStopped = false;
		}
		
		public override void Take (IRoleHandler aHandler)
		{
			actions = getActions();
			// The villager is moved directly to the entrance before base.Take, so no walking step
			// is needed.
			villager.GameObject.transform.position = building.GetEntrance().position;
			base.Take (aHandler);
		}
		
		public override void Free ()
		{
			villager.Handler.StopHandling(this);
			base.Free ();
			// The list is cleared after base.Free so Free can still stop the repair step.
			actions.Clear();
		}
		
		public Villager Villager{ get{ return villager; } }
		
		public IBuilding Building{ get{ return building; } }

		protected virtual List<EntityAction> getActions()
		{
			List<EntityAction> result = new List<EntityAction>();
			// With one action, the first completion moves the index past the end and ends the
			// role.
			result.Add(new EntityRepairBuildingAction(villager, EntityActionType.Building, building));
			return result;
		}
	}
}
