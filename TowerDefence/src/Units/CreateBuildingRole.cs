/*
 * Gives a villager a role that runs to the entrance of the selected cell and then performs one
 * building action per stage of the selected building. The action list is built on Take and emptied
 * on Free. Because canBeStopped is false, Entity.StartNewRole slots a new role beneath this one
 * instead of pausing it.
 */
using UnityEngine;
using System.Collections.Generic;
using TowerDefence.Core;

namespace TowerDefence.Units {
	public class CreateBuildingRole : EntityRoleBase {
		protected Villager villager;
		protected SelectionContext context;
		
		public CreateBuildingRole(Villager aVillager, SelectionContext aContext): base(aVillager) {
			villager = aVillager;
			context = aContext;
			canBeStopped = false;
			isNeedToReturnToTheRole = true;
		}

		private EntityMovingType movingType = EntityMovingType.Nodes;

		public bool CanBePlayed() {
			// проверяем место назанчения : нельзя построить что-либо в месте, которое недостижимо
			return MovementManagerFactory.GetInstance().GetDefaultManager().CanMove( villager.gameObject.transform.position, context.Cell.GetEntrence().position);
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
		
		public Villager Villager {
			get { return villager; }
		}
		
		/// <summary>
		/// For a building whose StageCount returns 3, the list holds four actions: the run followed
		/// by three building actions, all aimed at the same cell entrance.
		/// </summary>
		virtual protected List<EntityAction> getActions() {
			List<EntityAction> empActions = new List<EntityAction>();
			
			
			// чтобы придти на постройку
			empActions.Add(new EntityMoveAction(villager, EntityActionType.Running, context.Cell.GetEntrence(), movingType, villager.RunningSpeed));

			// сколько стадий - столько действий на создание
			for (int i = 0; i < context.Building.StageCount(); i++) {
				empActions.Add(new EntityCreateBuildingAction(villager, EntityActionType.Building, context.Cell.GetEntrence()));
			}

			return empActions;
		}
	}
}
