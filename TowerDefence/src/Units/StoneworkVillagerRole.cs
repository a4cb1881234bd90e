/*
 * Stonework role: six steps built from the stonework, in which the move-and-idle pair by the
 * building appears twice before the pair by the entrance. The role can be stopped and returns to
 * its step after a pause. Take fills the list before the base Take, and Free clears it after the
 * base Free.
 */
using System.Collections.Generic;
using TowerDefence.Core;

namespace TowerDefence.Units
{
	public class StoneworkVillagerRole : EntityLoopRoleBase
	{
		protected Villager villager;
		protected Stonework stonework;
		
		public StoneworkVillagerRole(Villager aVillager, Stonework aStonework) : base(aVillager)
		{
			villager = aVillager;
			stonework = aStonework;
			isNeedToReturnToTheRole = true;
			canBeStopped = true;
		}
		
		public Villager Villager{ get{ return villager; } }
		
		public override void Take (IRoleHandler aHandler)
		{
			// The list is rebuilt on each Take, so the stonework's actions for this villager are
			// fetched again.
			actions = getActions();
			base.Take (aHandler);
		}
		
		public override void Free ()
		{
			villager.Handler.StopHandling(this);
			base.Free ();
			// Cleared last, since base.Free reads CurrentAction from the list.
			actions.Clear();
		}
		
		protected virtual List<EntityAction> getActions()
		{
			List<EntityAction> result = new List<EntityAction>();
			// The first two pairs both come from the building calls, so the villager idles by the
			// building twice for each pass through the entrance pair.
			result.Add(stonework.GetGoToIdleStandNearTheBuildingAction(villager));
			result.Add(stonework.GetIdleStandNearTheBuildingAction(villager));
			result.Add(stonework.GetGoToIdleStandNearTheBuildingAction(villager));
			result.Add(stonework.GetIdleStandNearTheBuildingAction(villager));
			result.Add(stonework.GetGoToIdleStandNearTheEntranceAction(villager));
			result.Add(stonework.GetIdleStandNearTheEntranceAction(villager));
			return result;
		}
	}
}
