/*
 * Resumes constructing a building. Construction marks it as being built, takes the nearest grid
 * cell and sets up the actor with a stone hammer. Each finished building action advances the
 * creation stage. The end of the role completes the building and either hands the villager over to
 * it or just stops the role.
 */
using UnityEngine;


namespace TowerDefence.Units
{
    public class ResumeCreateBuildingRoleHandler : ProfessinVillagerRoleHandler
    {
        Building building;
    
        ResumeCreateBuildingRole theRole;

        bool needToAssigneActor = false;
    
        public ResumeCreateBuildingRoleHandler(ResumeCreateBuildingRole role, Building aBuilding, bool assigneActorToNewBuilding) 
        {
            building = aBuilding;
            theRole = role;
            building.InternalState = TowerDefence.Units.BuildingInternalState.Building;
			
            needToAssigneActor = assigneActorToNewBuilding;
            // A villager that will join the new building is told not to return to its former role.
            if (needToAssigneActor)
            {
                theRole.IsNeedToReturnToTheRole = false;
            }
			    
            GridCell cell = GridManager.GetInstance().GetClosestCell(building.transform.position);
            // Without a cell, the error is logged and the actor is never set up, though the
            // building keeps its building state.
            if (cell == null)
            {
                Debug.LogError("[CreateBuildingRoleHandler::CreateBuildingRoleHandler] cannot found a cell to create build");
                return;
            }
            cell.Take();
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
                building.CreationStageIndex++;
            }
            base.OnRoleActionEnded(entityRole, endedAction);
        }
        public override void OnRoleStarted(IEntityRole entityRole)
        {
            // Starting the role runs the base action-start handling for theRole, not the base
            // role-start handling.
            base.OnRoleActionStarted(theRole);
        }
        
        public override void OnRoleBreaked(IEntityRole entityRole)
        {
            base.OnRoleBreaked(entityRole);
            theRole.Stop();
        }
        
        public override void OnRoleEnded(IEntityRole entityRole)
        {
            base.OnRoleEnded(entityRole);
            building.InternalState = TowerDefence.Units.BuildingInternalState.None;
            building.WasBuilt(false);
            if (needToAssigneActor)
            {
                // The villager is read before the role is stopped, then moved from its current
                // owner, if any, into the new building.
                Villager villager = theRole.Villager;
                if (theRole.Actor != null)
                {
                    theRole.Actor.StopRole(theRole);
                }
                if (villager.BelongsTo != null)
                {
                    villager.BelongsTo.RemoveVillager(villager);
                }
                building.AddVillager(villager);
            }
            else
            {
                if (theRole.Actor != null)
                {
                    theRole.Actor.StopRole(theRole);
                }
            }
        }

    }
}
