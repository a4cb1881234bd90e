/*
 * Idle enemy role holding one IdleStand action aimed at the enemy's own transform, so the enemy
 * stands in place. The list is built on Take.
 */
using UnityEngine;
using System.Collections.Generic;
using TowerDefence.Core;

namespace TowerDefence.Units {
	public class IdleStandRole : IdleRoleBase {

		public IdleStandRole(Enemy anActor): base(anActor) {
			
		}

		protected override List<EntityAction> makeEntityActions() {
            List<EntityAction> entityActions = new List<EntityAction>();
            entityActions.Add(new EntityAction(actor, EntityActionType.IdleStand, actor.GameUnit.GameObject.transform));
            return entityActions;
        }
	}
}
