/*
 * Keeps a hut villager acting in a loop: play sets the profession and handles one action, each
 * ended action handles another while the role lasts, and the end callback does nothing.
 */
using UnityEngine;
using TowerDefence.Core;


namespace TowerDefence.Units
{
    internal class HutRoleHandler : EmptyRoleHandler
    {
        protected SimpleVillagerRole theRole;

        public HutRoleHandler(SimpleVillagerRole role)
        {
            theRole = role;
        }

        public override void OnRolePlayed(IEntityRole entityRole)
        {
            theRole.Villager.Profession.Set();
            theRole.HandleAction();
        }

        public override void OnRoleActionEnded(IEntityRole entityRole, EntityAction endedAction)
        {
            // Once the role reports ended, the chain of actions stops here.
            if (!theRole.IsEnded)
            {
                theRole.HandleAction();
            }
        }

        public override void OnRoleEnded(IEntityRole entityRole)
        {
        }
    }
}
