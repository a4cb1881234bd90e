/*
 * Role for the second hut type: three move-then-idle pairs built from the hut (sitting far from
 * the entrance, sitting near it, standing). Take fills the list before the base Take. Free
 * releases the villager's handler, frees the base, then clears the list. The role can be stopped
 * and returns to its step after a pause.
 */
using System.Collections.Generic;
using TowerDefence.Core;

namespace TowerDefence.Units
{
	public class HutTypeTwoVillagerRole : EntityLoopRoleBase
	{
		protected Villager villager;
		protected HutTypeTwo hut;
		
		public HutTypeTwoVillagerRole(Villager aVillager, HutTypeTwo aHut) : base(aVillager)
		{
			villager = aVillager;
			hut = aHut;
			isNeedToReturnToTheRole = true;
			canBeStopped = true;
		}
		
		public override void Take (IRoleHandler aHandler)
		{
			// The list must be filled before base.Take, which resets the index to the first step.
			actions = getActions();
			base.Take (aHandler);
		}
		
		public Villager Villager{ get{ return villager; } }
		
		public override void Free ()
		{
			villager.Handler.StopHandling(this);
			base.Free ();
			// Clearing comes last because base.Free looks up the current step in this list.
			actions.Clear();
		}
		
		protected virtual List<EntityAction> getActions()
		{
			// Each idle step follows the move that reaches its spot.
			List<EntityAction> result = new List<EntityAction>();
			result.Add(hut.GetGoToIdleSitFarFromTheEntranceAction(villager));
			result.Add(hut.GetIdleSitFarFromTheEntranceAction(villager));
			result.Add(hut.GetGoToIdleSitNearTheEntranceAction(villager));
			result.Add(hut.GetIdleSitNearTheEntranceAction(villager));
			result.Add(hut.GetGoToIdleStandAction(villager));
			result.Add(hut.GetIdleStandAction(villager));
			return result;
		}
	}
}
