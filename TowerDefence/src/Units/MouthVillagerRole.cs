/*
 * Stone-throwing role at a mouth: the villager is placed at the take-stone position and then
 * cycles through moving to the stone, taking it, moving to the throw spot and throwing. The role
 * can't be stopped, and it returns to its step after a pause. Free releases the handler, frees the
 * base and clears the list.
 */
using System.Collections.Generic;
using TowerDefence.Core;

namespace TowerDefence.Units
{
	public class MouthVillagerRole : EntityLoopRoleBase
	{
		protected Villager villager;
		protected Mouth mouth;
		
		public MouthVillagerRole(Villager aVillager, Mouth aMouth) : base(aVillager)
		{
			villager = aVillager;
			mouth = aMouth;
			isNeedToReturnToTheRole = true;
			canBeStopped = false;
		}
		
		public Mouth Mouth{ get{ return mouth; } }
		
		public Villager Villager{ get{ return villager; } }
		
		public override void Take (IRoleHandler aHandler)
		{
			// The villager is moved directly to TakeStonePosition before the list is built and the
			// role is handed over, so the first move starts from there.
			villager.GameObject.transform.position = mouth.TakeStonePosition.position;
			actions = getActions();
			base.Take (aHandler);
		}
		
		public override void Free ()
		{
			villager.Handler.StopHandling(this);
			base.Free ();
			// Cleared after base.Free, which still reads the current step.
			actions.Clear();
		}
		
		protected virtual List<EntityAction> getActions()
		{
			// Four steps: take and throw, each preceded by a move to its position.
			List<EntityAction> result = new List<EntityAction>();
			result.Add(mouth.GetGoToTakeStoneAction(villager));
			result.Add(mouth.GetTakeStoneAction(villager));
			result.Add(mouth.GetGoToThrowStoneAction(villager));
			result.Add(mouth.GetThrowStoneAction(villager));
			return result;
		}
	}
}
