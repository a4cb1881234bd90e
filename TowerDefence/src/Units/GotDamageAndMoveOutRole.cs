/*
 * Backward enemy movement role. It clears the enemy before playing, then retags the shared path
 * points as GotDamageAndMoveOut moves at the enemy's running speed.
 */
using TowerDefence.Core;
using UnityEngine;

namespace TowerDefence.Units {
    public class GotDamageAndMoveOutRole : MovementRoleBase {

        public GotDamageAndMoveOutRole(Enemy anActor) : base(anActor) {

        }

        public override void Play() {
            realActor.ClearEnemy();
            
            base.Play();
        }

        protected override void updateMovmentContext() {
            // The two-argument UpdatePoints casts every point to EntityMoveAction to set its
            // speed.
            actions = movementSharedContext.UpdatePoints(EntityActionType.GotDamageAndMoveOut, realActor.RunningSpeed);
        }

        protected override EnemyMoveDirection direction() {
            return EnemyMoveDirection.Backward;			
        }
    }
}
