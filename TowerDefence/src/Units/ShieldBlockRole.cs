/*
 * Idle enemy role holding one ShieldBlock action aimed at the enemy's own transform, so the block
 * plays in place. IdleRoleBase builds the list on Take.
 */
using System.Collections.Generic;
using TowerDefence.Core;
using UnityEngine;

namespace TowerDefence.Units {
    public class ShieldBlockRole : IdleRoleBase {
        public ShieldBlockRole(Enemy anActor) : base(anActor) {
        }

        protected override List<EntityAction> makeEntityActions() {
            List<EntityAction> entityActions = new List<EntityAction>();
            entityActions.Add(new EntityAction(actor, EntityActionType.ShieldBlock, actor.GameUnit.GameObject.transform));
            return entityActions;
        }
    }
}
