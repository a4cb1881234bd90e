/*
 * Loops a villager through four actions: run to the cave entrance, take food, drag it to the
 * building entrance, and put it down. As an EntityLoopRoleBase, the index wraps to 0 after the
 * fourth action and the loop is marked ended, which makes the next successful completion report
 * the role as ended to its handler. The actions are built on Take and cleared on Free, and the
 * role may be stopped by a new one.
 */
using UnityEngine;
using System.Collections.Generic;
using TowerDefence.Core;

namespace TowerDefence.Units {
	public class DruggingResourcesVillagerRole : EntityLoopRoleBase {
		/// жилец 
		private Villager villager;
		/// выделенное строение и ячейка
		private SelectionContext context;
		/// пещера
		private Cave cave;
		// здание
		private Building building;
		
		public DruggingResourcesVillagerRole(Villager aVillager, Cave aCave, Building aBuilding) : base(aVillager) {
			villager = aVillager;
			cave = aCave;
			building = aBuilding;
			canBeStopped = true;
			isNeedToReturnToTheRole = true;
        }
		
		public override void Take(IRoleHandler aHandler) {
			actions = getActions();
			base.Take(aHandler);
		}
		
		
		public override void Free() {
			villager.Handler.StopHandling(this);
			base.Free();
			actions.Clear();
		}
		
		public Cave Cave {
			get { return cave; }
		}
		
		public Villager Villager {
			get { return villager; }
		}
		
		public Building Building {
			get { return building; }
		}
		
		/// <summary>
		/// The list has a fixed order: after index 3, calculateNextActionIndex gets 4, which
		/// reaches Count, so it wraps to 0.
		/// </summary>
		virtual protected List<EntityAction> getActions() {
			List<EntityAction> empActions = new List<EntityAction>();
			
			// чтобы придти в пещеру
			empActions.Add(new EntityMoveAction(villager, EntityActionType.Running, cave.GetEntrance(), EntityMovingType.Nodes, villager.RunningSpeed));
			// взяли еду
			empActions.Add(new EntityAction(villager, EntityActionType.TakeFood, cave.GetEntrance()));
			// отнесли еду
			empActions.Add(new EntityMoveAction(villager, EntityActionType.DraggingResource, building.GetEntrance(), EntityMovingType.Nodes, villager.RunningSpeed));
			// положили еду
			empActions.Add(new EntityAction(villager, EntityActionType.PutFood, building.GetEntrance()));

			return empActions;
		}
	}
}
