/*
 * Has a villager repair a building with a stone hammer: playing starts the action, and the end of
 * the role restores full health and stops the role.
 */
using UnityEngine;
using TowerDefence.Core;

namespace TowerDefence.Units
{
    internal class RepairBuildingRoleHandler : ProfessinVillagerRoleHandler
    {
        RepairBuildingRole theRole;
    
        public RepairBuildingRoleHandler(RepairBuildingRole role) 
        {
            theRole = role;
            init(theRole.Actor, (theRole.Actor as Villager).SimpleVillagerProfession, TowerDefence.Core.EquipmentType.StoneHammer);
        }
        
        public override void OnRolePlayed(IEntityRole entityRole)
        {
            base.OnRolePlayed(entityRole);
            theRole.HandleAction();
        }
        
        public override void OnRoleActionEnded(IEntityRole entityRole, EntityAction endedAction)
        {
            if (endedAction.ActionType == EntityActionType.Building)
            {
            }
           
            base.OnRoleActionEnded(entityRole, endedAction);
        }
        
        public override void OnRoleEnded(IEntityRole entityRole)
        {
            base.OnRoleEnded(entityRole);
            // Health jumps straight to MaxHealth on end; finished building actions add nothing
            // here.
            theRole.Building.Health = theRole.Building.MaxHealth;
            theRole.Stop();
        }
    }
}
