/*
 * Hunter hut role: Take fills three move-then-idle pairs (sitting, standing by the building,
 * standing by the fireplace) from the hut before handing the role to the actor. The role can be
 * stopped and returns to its step after a pause. Free releases the villager's handling, then frees
 * the base and clears the list.
 */
using System.Collections.Generic;
using TowerDefence.Core;

namespace TowerDefence.Units
{
	public class HunterHutVillagerRole : EntityLoopRoleBase
	{
		protected Villager villager;
		protected HunterHut hut;
		
		public HunterHutVillagerRole(Villager aVillager, HunterHut aHut) : base(aVillager)
		{
			villager = aVillager;
			hut = aHut;
			isNeedToReturnToTheRole = true;
			canBeStopped = true;
		}
		
		public Villager Villager{ get{ return villager; } }
		
		public override void Take (IRoleHandler aHandler)
		{
			// The steps are filled before base.Take so the role has a list when it starts.
			actions = getActions();
			base.Take (aHandler);
		}
		
		public override void Play ()
		{
			base.Play ();
		}
		
		public override void Free ()
		{
			villager.Handler.StopHandling(this);
			base.Free ();
			// Cleared after base.Free, which reads CurrentAction from this list.
			actions.Clear();
		}
		
		protected virtual List<EntityAction> getActions()
		{
			// The hut supplies each action for this villager, as three go-to and idle pairs in
			// order.
			List<EntityAction> result = new List<EntityAction>();
			result.Add(hut.GetGoToIdleSitAction(villager));
			result.Add(hut.GetIdleSitAction(villager));
			result.Add(hut.GetGoToIdleStandNearTheBuildingAction(villager));
			result.Add(hut.GetIdleStandNearTheBuildingAction(villager));
			result.Add(hut.GetGoToIdleStandNearTheFireplaceAction(villager));
			result.Add(hut.GetIdleStandNearTheFireplaceAction(villager));
			return result;
		}
	}
}
