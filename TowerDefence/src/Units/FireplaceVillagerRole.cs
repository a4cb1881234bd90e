/*
 * Loops a villager through fourteen fireplace activities supplied by the Fireplace, each preceded
 * by its own go-to action. The list is rebuilt on Take and cleared on Free. EntityLoopRoleBase
 * wraps the index to 0 after the last action and reports the role as ended once per full pass. The
 * role can be stopped and is flagged to be returned to.
 */
using UnityEngine;
using System.Collections.Generic;
using TowerDefence.Core;

namespace TowerDefence.Units {
	public class FireplaceVillagerRole : EntityLoopRoleBase {
		protected Villager villager;
		protected Fireplace fireplace;

		public FireplaceVillagerRole(Villager aVillager, Fireplace aFireplace) : base(aVillager) {
			villager = aVillager;
			fireplace = aFireplace;
			isNeedToReturnToTheRole = true;
			canBeStopped = true;
		}

		public Villager Villager {
			get { return villager; }
		}
		
		public override void Take(IRoleHandler aHandler) {
			actions = getActions();
			base.Take(aHandler);
		}
		
		public override void Free() {
			villager.Handler.StopHandling(this);
			base.Free();
			actions.Clear();
		}

		/// <summary>
		/// The order is fixed and pairs each approach with its activity, so indices 0 and 1 are the
		/// first pair and 12 and 13 the last; inserting an action shifts every later pair.
		/// </summary>
		virtual protected List<EntityAction> getActions() {
			List<EntityAction> empActions = new List<EntityAction>();
			
			empActions.Add(fireplace.GetGoToDraggingLogsToFireAction(villager));
			empActions.Add(fireplace.GetDraggingLogsToFireAction(villager));
			empActions.Add(fireplace.GetGoToIdleSitNearTheEntranceAction(villager));
			empActions.Add(fireplace.GetIdleSitNearTheEntranceAction(villager));
			empActions.Add(fireplace.GetGoToIdleSitNearTheFireAction(villager));
			empActions.Add(fireplace.GetIdleSitNearTheFireAction(villager));
			empActions.Add(fireplace.GetGoToIdleStandFarFromEntranceAction(villager));
			empActions.Add(fireplace.GetIdleStandFarFromEntranceAction(villager));
			empActions.Add(fireplace.GetGoToIdleStandNearTheEntranceAction(villager));
			empActions.Add(fireplace.GetIdleStandNearTheEntranceAction(villager));
			empActions.Add(fireplace.GetGoToInflatingFireAction(villager));
			empActions.Add(fireplace.GetInflatingFireAction(villager));
			empActions.Add(fireplace.GetGoToTellingLegendsAction(villager));
			empActions.Add(fireplace.GetTellingLegendsAction(villager));

			return empActions;
		}
	}
}
