/*
 * Walks a villager to a building with its simple profession set up; playing starts the action, and
 * the end of the role reports completion to a callback.
 */
using UnityEngine;
using TowerDefence.Core;

namespace TowerDefence.Units
{
    internal class GoToBuildingRoleHandler : ProfessinVillagerRoleHandler
    {
        private GoToBuildingRole theRole;

        OnCommandComplite onComplite;

        public GoToBuildingRoleHandler(GoToBuildingRole role, OnCommandComplite anOnComplite)
        {
            theRole = role;
            onComplite = anOnComplite;
            init(theRole.Actor, (theRole.Actor as Villager).SimpleVillagerProfession);
        }
        
        public override void OnRolePlayed(IEntityRole entityRole)
        {
            base.OnRolePlayed(entityRole);
            theRole.HandleAction();
        }
        
        public override void OnRoleActionEnded(IEntityRole entityRole, EntityAction endedAction)
        {
            base.OnRoleActionEnded(entityRole, endedAction);
        }

       
        public override void OnRoleEnded(IEntityRole entityRole)
        {
            // Handling stops before the base end callback. The role is then stopped without
            // resuming the one before it, and onComplite is always given true.
            theRole.Villager.Handler.StopHandling(theRole);
            base.OnRoleEnded(entityRole);
            
            theRole.Actor.StopRoleWhitoutResumingPrevious(theRole);

            onComplite(true);

        }
    }
}
