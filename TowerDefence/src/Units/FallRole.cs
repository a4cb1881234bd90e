/*
 * Idle enemy role with a single Fall action aimed at the enemy's own transform, so the fall plays
 * in place. IdleRoleBase builds this list on Take.
 */
using UnityEngine;
using System.Collections.Generic;
using TowerDefence.Core;

namespace TowerDefence.Units {
	public class FallRole : IdleRoleBase {
		public FallRole(Enemy anActor): base(anActor) {
			
		}

		protected override List<EntityAction> makeEntityActions() {
            List<EntityAction> entityActions = new List<EntityAction>();
            entityActions.Add(new EntityAction(actor, EntityActionType.Fall, actor.GameUnit.GameObject.transform));
            return entityActions;
        }
	}
}
