/*
 * Base class for enemy roles whose action list comes from makeEntityActions, built once when the
 * role is first taken.
 */
using System.Collections.Generic;
using TowerDefence.Core;

namespace TowerDefence.Units {
    public abstract class IdleRoleBase : EnemyRoleBase {
        abstract protected List<EntityAction> makeEntityActions();

        public IdleRoleBase(Enemy actor) : base(actor) {
        }

        public override void Take(IRoleHandler aHandler) {
            // This guard keeps a second Take from rebuilding the action list of a role that is
            // already held.
            if (IsTaken) {
                return;
            }
            actions = makeEntityActions();
            base.Take(aHandler);
        }
    }
}
