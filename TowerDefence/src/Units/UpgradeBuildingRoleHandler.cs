/*
 * Upgrades a building through a villager: construction puts the building in its upgrading state
 * and sets up the actor with a stone hammer, and playing the role starts its action.
 */
using UnityEngine;

namespace TowerDefence.Units
{
    internal class UpgradeBuildingRoleHandler : ProfessinVillagerRoleHandler
    {
        UpgradeBuildingRole theRole;
    
        public UpgradeBuildingRoleHandler(UpgradeBuildingRole role) 
        {
            theRole = role;
            theRole.Building.InternalState = TowerDefence.Units.BuildingInternalState.Upgrading;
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
                if(theRole.Building.CanBeUpgraded ())
                {
                }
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
            // Only on end is the building upgraded, after its state returns to none, and the role
            // is stopped afterwards; a break just stops it.
            theRole.Building.InternalState = TowerDefence.Units.BuildingInternalState.None;
            theRole.Building.Upgrade();
            theRole.Actor.StopRole(theRole);
        }
    }
}
