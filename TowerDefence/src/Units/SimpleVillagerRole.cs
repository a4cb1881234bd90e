/*
 * Hut role for a villager: three move-then-idle pairs by the fireplace, the rope and the stone,
 * built from the hut. The role keeps the base default that allows stopping, and it returns to its
 * step after a pause. Take fills the list before the base Take, and Free clears the list only
 * after the base Free.
 */
using System.Collections.Generic;
using TowerDefence.Core;

namespace TowerDefence.Units
{
	public class SimpleVillagerRole : EntityLoopRoleBase
	{
		protected Villager villager;
		protected Hut hut;
		
		public SimpleVillagerRole(Villager aVillager, Hut aHut) : base(aVillager)
		{
			villager = aVillager;
			hut = aHut;
			// canBeStopped is left at the base default of true.
			isNeedToReturnToTheRole = true;
		}
		
		public Villager Villager{ get{ return villager; } }
		
		public override void Take (IRoleHandler aHandler)
		{
			// Filled before base.Take so the actor starts a role with steps.
			actions = getActions();
			base.Take (aHandler);
		}
		
		public override void Free ()
		{
			villager.Handler.StopHandling(this);
			base.Free ();
			// base.Free reads the current step, so clearing must wait until after it.
			actions.Clear();
		}
		
		protected virtual List<EntityAction> getActions()
		{
			List<EntityAction> result = new List<EntityAction>();
			// Three walk-then-idle pairs.
			result.Add(hut.GetGoIdleStandNearFireplaceAction(villager));
			result.Add(hut.GetIdleStandNearFireplaceAction(villager));
			result.Add(hut.GetGoToIdleStandNearTheRopeAction(villager));
			result.Add(hut.GetIdleStandNearTheRopeAction(villager));
			result.Add(hut.GetGoToIdleStandNearTheStoneAction(villager));
			result.Add(hut.GetIdleStandNearTheStoneAction(villager));
			return result;
		}
	}
}
