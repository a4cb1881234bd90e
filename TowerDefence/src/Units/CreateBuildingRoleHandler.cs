/*
 * Drives a villager through constructing a building. It marks the building as under construction,
 * claims the grid cell nearest to it, and lends the villager its simple profession plus a stone
 * hammer while the role plays. Each finished Building action advances the building's creation
 * stage. When the role ends, the building is marked built and, if requested, the villager is moved
 * into it.
 */
using TowerDefence.Core;
using UnityEngine;

namespace TowerDefence.Units
{
	public class CreateBuildingRoleHandler : ProfessinVillagerRoleHandler
	{
		private SelectionContext context;

		private CreateBuildingRole theRole;

		/// <summary>
		/// When true, the builder becomes the new building's villager on completion, so the role is
		/// told not to be returned to.
		/// </summary>
		private bool needToAssigneActor;

		public CreateBuildingRoleHandler(CreateBuildingRole role, SelectionContext aContext, bool assigneActorToNewBuilding)
		{
			this.context = aContext;
			this.theRole = role;
			this.context.Building.InternalState = BuildingInternalState.Building;
			this.needToAssigneActor = assigneActorToNewBuilding;
			if (this.needToAssigneActor)
			{
				this.theRole.IsNeedToReturnToTheRole = false;
			}
			GridCell closestCell = GridManager.GetInstance().GetClosestCell(this.context.Building.GameObject.transform.position);
			// Without a nearby cell the constructor stops before init, so no profession or
			// equipment is registered and playing the role lends nothing.
			if (closestCell == null)
			{
				Debug.LogError("[CreateBuildingRoleHandler::CreateBuildingRoleHandler] cannot found a cell to create build");
				return;
			}
			closestCell.Take();
			this.init(this.theRole.Actor, ((Villager)this.theRole.Actor).SimpleVillagerProfession, EquipmentType.StoneHammer);
		}

		public override void OnRolePlayed(IEntityRole entityRole)
		{
			base.OnRolePlayed(entityRole);
			this.theRole.HandleAction();
		}

		public override void OnRoleActionEnded(IEntityRole entityRole, EntityAction endedAction)
		{
			if (endedAction.ActionType == EntityActionType.Building)
			{
				// Incremented before the base call, which asks the role for its next action.
				this.context.Building.CreationStageIndex++;
			}
			base.OnRoleActionEnded(entityRole, endedAction);
		}

		public override void OnRoleStarted(IEntityRole entityRole)
		{
			base.OnRoleActionStarted(this.theRole);
		}

		public override void OnRoleBreaked(IEntityRole entityRole)
		{
			base.OnRoleBreaked(entityRole);
			this.theRole.Stop();
		}

		public override void OnRoleEnded(IEntityRole entityRole)
		{
			base.OnRoleEnded(entityRole);
			IBuilding building = this.context.Building;
			building.InternalState = BuildingInternalState.None;
			building.WasBuilt(false);
			if (this.needToAssigneActor)
			{
				Villager villager = this.theRole.Villager;
				if (this.theRole.Actor != null)
				{
					this.theRole.Actor.StopRole(this.theRole);
				}
				if (villager.BelongsTo != null)
				{
					villager.BelongsTo.RemoveVillager(villager);
				}
				building.AddVillager(villager);
			}
			else if (this.theRole.Actor != null)
			{
				this.theRole.Actor.StopRole(this.theRole);
			}
		}
	}
}
