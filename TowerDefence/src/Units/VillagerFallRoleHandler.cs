/*
 * Plays a villager's fall as a chain of actions that continues while the role is not ended, then
 * reports completion.
 */
using UnityEngine;

namespace TowerDefence.Units
{
    internal class VillagerFallRoleHandler : EmptyRoleHandler 
    {
        VillagerFallRole theRole;
        
        OnCommandComplite onComplite;
        
        public VillagerFallRoleHandler(VillagerFallRole role, OnCommandComplite anOnComplite)
        {
            theRole = role;
            onComplite = anOnComplite;
        }
        
        public override void OnRolePlayed(IEntityRole entityRole)
        {
            // Unlike the profession handlers, no profession is set before the first action.
            theRole.HandleAction();
        }
        
        public override void OnRoleActionEnded(IEntityRole entityRole, EntityAction endedAction)
        {
            if (!theRole.IsEnded)
            {
                theRole.HandleAction();
            }
        }
        
        public override void OnRoleEnded(IEntityRole entityRole)
        {
            // The role stops without resuming the previous one, and onComplite always receives
            // true.
            theRole.Actor.StopRoleWhitoutResumingPrevious(theRole);
            
            onComplite(true);
            
        }
    }
    
}
