/*
 * Idle enemy role holding one IdleSit action aimed at the enemy's own transform, so the enemy sits
 * in place. The list is built on Take.
 */
using UnityEngine;
using System.Collections.Generic;
using TowerDefence.Core;

namespace TowerDefence.Units {
	public class IdleSitRole : IdleRoleBase {

		public IdleSitRole(Enemy anActor): base(anActor) {
		}

		protected override List<EntityAction> makeEntityActions() {
            List<EntityAction> entityActions = new List<EntityAction>();
            entityActions.Add(new EntityAction(actor, EntityActionType.IdleSit, actor.GameUnit.GameObject.transform));
            return entityActions;
        }
	}
}
