/*
 * Garden role for a villager: Take builds twelve steps from the garden, six pairs of moving to a
 * spot and then acting there (gathering by the entrance and by the fire, sitting idle, and tillage
 * at three spots). The role derives from EntityLoopRoleBase. It can be stopped, and after a pause
 * Play walks the villager back to the current step's target.
 */
using System.Collections.Generic;
using TowerDefence.Core;

namespace TowerDefence.Units
{
	public class GardenVillagerRole : EntityLoopRoleBase
	{
		protected Villager villager;
		protected Garden garden;
		
		public GardenVillagerRole(Villager aVillager, Garden aGarden) : base(aVillager)
		{
			villager = aVillager;
			garden = aGarden;
			isNeedToReturnToTheRole = true;
			canBeStopped = true;
		}
		
		public Villager Villager{ get{ return villager; } }
		
		public override void Take (IRoleHandler aHandler)
		{
			// The list is built before base.Take so the actor starts a role whose steps are
			// already filled.
			actions = getActions();
			base.Take (aHandler);
		}
		
		public override void Free ()
		{
			// The villager's handler releases this role first. Then base.Free stops the current
			// step, and the list is cleared last because base.Free still reads it.
			villager.Handler.StopHandling(this);
			base.Free ();
			actions.Clear();
		}
		
		protected virtual List<EntityAction> getActions()
		{
			// Order matters: each go-to step comes right before the action it leads to, and the
			// index walks this list in sequence.
			List<EntityAction> result = new List<EntityAction>();
			result.Add(garden.GetGoToGatheringNearTheEntranceAction(villager));
			result.Add(garden.GetGatheringNearTheEntranceAction(villager));
			result.Add(garden.GetGoToGatheringNearTheFireAction(villager));
			result.Add(garden.GetGatheringNearTheFireAction(villager));
			result.Add(garden.GetGoToIdleSitPosAction(villager));
			result.Add(garden.GetIdleSitPosAction(villager));
			result.Add(garden.GetGoToTillageBottomAction(villager));
			result.Add(garden.GetTillageBottomAction(villager));
			result.Add(garden.GetGoToTillageFarFromEntrancePosAction(villager));
			result.Add(garden.GetTillageFarFromEntrancePosAction(villager));
			result.Add(garden.GetGoToTillageTopAction(villager));
			result.Add(garden.GetTillageTopAction(villager));
			return result;
		}
	}
}
