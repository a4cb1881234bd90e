/*
 * Idle enemy role holding one GettingDamage action aimed at the enemy's own transform, so the
 * reaction plays in place. IdleRoleBase builds the list on Take.
 */
using System.Collections.Generic;
using TowerDefence.Core;

namespace TowerDefence.Units {
    public class GettingDamageRole : IdleRoleBase {

        public GettingDamageRole(Enemy anActor) : base(anActor) {
        }

        protected override List<EntityAction> makeEntityActions() {
            List<EntityAction> entityActions = new List<EntityAction>();
            entityActions.Add(new EntityAction(actor, EntityActionType.GettingDamage, actor.GameUnit.GameObject.transform));
            return entityActions;
        }
    }
}
