/*
 * Role that resumes building construction: the villager runs to the entrance and then does one
 * building step for each remaining stage. CanBePlayed asks the default movement manager whether a
 * path from the villager to the entrance exists. The role can't be stopped, and after a pause it
 * walks back to its current step.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TowerDefence.Units
{
	public class ResumeCreateBuildingRole : TowerDefence.Core.EntityRoleBase
	{
		protected Villager villager;
		protected Building building;
		
		/// <summary>
		/// Movement mode for the opening run; it stays at Nodes.
		/// </summary>
		private EntityMovingType movingType = EntityMovingType.Nodes;
		
		public ResumeCreateBuildingRole (Villager aVillager, Building aBuilding) : base (aVillager)
		{
			villager = aVillager;
			building = aBuilding;
			canBeStopped = false;
			isNeedToReturnToTheRole = true;
		}
		
		public bool CanBePlayed()
		{
			// The check runs from the villager's current position, so its answer can change as the
			// villager moves.
			return TowerDefence.Core.MovementManagerFactory.GetInstance().GetDefaultManager().CanMove(villager.transform.position, building.GetEntrance().position);
		}
		
		public override void Take (TowerDefence.Units.IRoleHandler aHandler)
		{
			actions = getActions();
			// The stages are counted when the role is taken, so the list matches the building at
			// that moment.
			base.Take (aHandler);
		}
		
		public override void Free ()
		{
			villager.Handler.StopHandling(this);
			base.Free ();
			// Cleared after base.Free, which still stops the step in progress.
			actions.Clear();
		}
		
		public Villager Villager{ get{ return villager; } }

		protected virtual List<EntityAction> getActions()
		{
			List<EntityAction> result = new List<EntityAction>();
			// The run uses the villager's running speed and targets the entrance transform.
			result.Add(new EntityMoveAction(villager, EntityActionType.Running, building.GetEntrance(), movingType, villager.RunningSpeed));
			// One step per stage from CreationStageIndex to StageCount()-1: index 2 of 5 stages
			// adds 3 steps, 4 steps in all. If the index is at or past the count, only the run is
			// added.
			for(int i = building.CreationStageIndex; i < building.StageCount(); i++)
			{
				result.Add(new EntityCreateBuildingAction(villager, EntityActionType.Building, building.GetEntrance()));
			}
			
			return result;
		}
	}
}
