/*
 * Idle enemy role holding one PickResource action aimed at the enemy's own transform, so the
 * pickup plays in place. The list is built on Take.
 */
using System.Collections.Generic;
using TowerDefence.Core;

namespace TowerDefence.Units {
    public class PickResourceRole : IdleRoleBase {
        public PickResourceRole(Enemy anActor) : base(anActor) {

        }

        protected override List<EntityAction> makeEntityActions() {
            List<EntityAction> entityActions = new List<EntityAction>();
            entityActions.Add(new EntityAction(actor, EntityActionType.PickResource, actor.GameUnit.GameObject.transform));
            return entityActions;
        }
    }
}
