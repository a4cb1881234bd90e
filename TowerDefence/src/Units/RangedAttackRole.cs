/*
 * Enemy role holding one RangedAttack action at the position the enemy had when the role was
 * taken. The tower is exposed only through Target. Handling the action ends the role at once.
 */
using System.Collections.Generic;
using TowerDefence.Core;

namespace TowerDefence.Units {
    public class RangedAttackRole : EnemyRoleBase {
        protected TowerBase tower;

        public RangedAttackRole(Enemy anActor, TowerBase aTower) : base(anActor) {
            tower = aTower;
            canBeStopped = true;
        }

        public override void Take(IRoleHandler aHandler) {
            if (isTaken) {
                return;
            }

            actions = new List<EntityAction>();
            EntityAction shootAction = new EntityAction(realActor, EntityActionType.RangedAttack, realActor.GameUnit.GameObject.transform.position);
            actions.Add(shootAction);
            base.Take(aHandler);
        }

        public TowerBase Target {
            get { return tower; }
        }

        /// <summary>
        /// Выполняем текущую роль
        /// </summary>
        public override void HandleAction() {
            // The role is marked ended before either callback runs, so the handler already sees it
            // as finished when it is told the action and the role are over.
            isEnded = true;
            Handler.OnRoleActionEnded(this, CurrentAction);
            Handler.OnRoleEnded(this);
        }

        public override void HandleAction(EntityActionType actionType) {
        }
    }
}
