/*
 * Gives a villager a repeating job at a HotRain: Take places the villager at the liquid spot and
 * builds a fresh six-action list, then Free detaches the villager's handler, ends the role and
 * empties the list.
 */
using System.Collections.Generic;
using TowerDefence.Core;

namespace TowerDefence.Units
{
	public class HotRainRole : EntityLoopRoleBase
	{
		protected Villager villager;
		protected HotRain hotRain;
		
		public HotRainRole(Villager aVillager, HotRain aHotRain) : base(aVillager)
		{
			villager = aVillager;
			hotRain = aHotRain;
			// After a pause, Play first walks the villager back to the interrupted action's
			// target.
			isNeedToReturnToTheRole = true;
			canBeStopped = false;
		}
		
		public HotRain HotRain{ get{ return hotRain; } }
		
		public Villager Villager{ get{ return villager; } }
		
		public override void Take (IRoleHandler aHandler)
		{
			// Teleport to the liquid spot first so the first go-to action starts from there.
			villager.GameObject.transform.position = hotRain.GetLiquidPosition.position;
			actions = getActions();
			base.Take (aHandler);
		}
		
		public override void Free ()
		{
			villager.Handler.StopHandling(this);
			base.Free ();
			// Cleared only after base.Free, which still reads CurrentAction from this list to stop
			// it.
			actions.Clear();
		}
		
		protected virtual List<EntityAction> getActions()
		{
			List<EntityAction> result = new List<EntityAction>();
			// Three go-to-then-act pairs: fetch, prepare, pour, repeated by the loop role.
			result.Add(hotRain.GetGoToGetLiquidAction(villager));
			result.Add(hotRain.GetGetLiquidAction(villager));
			result.Add(hotRain.GetGoToPrepareLiquidAction(villager));
			result.Add(hotRain.GetPrepareLiquidAction(villager));
			result.Add(hotRain.GetGoToPourLiquidAction(villager));
			result.Add(hotRain.GetPourLiquidAction(villager));
			return result;
		}
	}
}
