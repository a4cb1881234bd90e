/*
 * Idle enemy role holding one RaisingResource action aimed at the enemy's own transform, so the
 * action plays where the enemy stands. The list is built on Take.
 */
using TowerDefence.Core;
using System.Collections.Generic;
using UnityEngine;

namespace TowerDefence.Units {
    public class RaisingResourceRole : IdleRoleBase {
        public RaisingResourceRole(Enemy anActor)
            : base(anActor) {
        }

        protected override List<EntityAction> makeEntityActions() {
            List<EntityAction> entityActions = new List<EntityAction>();
            entityActions.Add(new EntityAction(actor, EntityActionType.RaisingResource, actor.GameUnit.GameObject.transform));
            return entityActions;
        }
    }
}
