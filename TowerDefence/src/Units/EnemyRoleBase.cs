/*
 * Base class for enemy roles that keeps the actor typed as Enemy. On Free it detaches from the
 * enemy's handler, then releases the role, then empties the action list.
 */
using TowerDefence.Core;
using UnityEngine;

namespace TowerDefence.Units {
    public class EnemyRoleBase : EntityRoleBase {
        protected Enemy realActor;

        public EnemyRoleBase(Enemy anActor) : base(anActor) {
            realActor = anActor;
        }

        public override void Free() {
            Enemy.Handler.StopHandling(this);
            base.Free();
            actions.Clear();
        }

        public Enemy Enemy {
            get { return realActor; }
        } 
    }
}
