/*
 * Fall role: one move of type Fall to the building's entrance by HOTween, at speed 1. The role
 * can't be stopped and has no walk-back after a pause. Finishing that one move ends the role.
 */
using System.Collections.Generic;

namespace TowerDefence.Units
{
	public class VillagerFallRole : TowerDefence.Core.EntityRoleBase
	{
		protected Villager villager;
		protected IBuilding building;
		
		public VillagerFallRole (Villager aVillager, IBuilding aBuilding) : base (aVillager)
		{
			villager = aVillager;
			building = aBuilding;
			canBeStopped = false;
		}
		
		public override void Take (TowerDefence.Units.IRoleHandler aHandler)
		{
			// The single step is built before base.Take starts the role.
			actions = getActions();
			base.Take (aHandler);
		}
		
		public override void Free ()
		{
			villager.Handler.StopHandling(this);
			base.Free ();
			// Cleared after base.Free, which stops the fall move if it is running.
			actions.Clear();
		}
		
		public Villager Villager{ get{ return villager; } }

		public IBuilding Building{ get{ return building; } }
		protected virtual List<EntityAction> getActions()
		{
			List<EntityAction> result = new List<EntityAction>();
			// The Fall type picks the actor's fall clip. The HOTween command moves the villager to
			// the entrance at speed 1 instead of by nodes.
			result.Add(new EntityMoveAction(villager, EntityActionType.Fall, building.GetEntrance(), EntityMovingType.HOTween, 1));
			return result;
		}
	}
}
