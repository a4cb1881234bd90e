/*
 * Has a villager demolish a building. Construction marks the building as being destroyed and sets
 * up the actor with a stone hammer, and playing the role starts its action. Ending the role frees
 * the grid cell, clears the state, destroys the building and stops the role.
 */
using UnityEngine;
using TowerDefence.Core;

namespace TowerDefence.Units
{
    internal class DestroyBuildingRoleHandler : ProfessinVillagerRoleHandler
    {
        DestroyBuildingRole theRole;
    
        public DestroyBuildingRoleHandler(DestroyBuildingRole role) 
        {
            theRole = role;
            theRole.Building.InternalState = BuildingInternalState.Destroing;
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
        
        public override void OnRoleBreaked(IEntityRole entityRole)
        {
            base.OnRoleBreaked(entityRole);
            theRole.Stop();
        }
        
        public override void OnRoleEnded(IEntityRole entityRole)
        {
            base.OnRoleEnded(entityRole);
            // Cleanup runs in this order: the cell is freed and the state reset while the building
            // still exists, then the building is destroyed and the role stopped.
            theRole.Building.GridCell.Free();
            theRole.Building.InternalState = BuildingInternalState.None;
            theRole.Building.DestroyByVillager();
            theRole.Actor.StopRole(theRole);
        }
    }
}
