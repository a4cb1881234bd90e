using UnityEngine;
using System.Collections.Generic;
using TowerDefence.Core;

namespace TowerDefence.Units {
	/// <summary>
	/// Runs to the trap and then attacks it once.
	/// </summary>
	public class MeleeAttackRole : EnemyRoleBase {
		protected TrapBase trap;
		
		public MeleeAttackRole(Enemy anActor, TrapBase aTrap) : base(anActor) {
			trap = aTrap;
			canBeStopped = true;
		}

		public override void Take(IRoleHandler aHandler) {
			if (isTaken) {
				return;
			}
			
			actions = new List<EntityAction>();
			// The run toward the trap's position uses HOTween with a speed of 2.
			EntityMoveAction moveAction = new EntityMoveAction(realActor, EntityActionType.Running, trap.transform.position, EntityMovingType.HOTween, 2);
			EntityAction attackAction = new EntityAction(realActor, EntityActionType.MeleeAttack, trap.transform.position);
			actions.Add(moveAction);
			actions.Add(attackAction);
			base.Take(aHandler);
		}

		public override void HandleAction() {
			// The attack happens when the action is handled, and the role then reports both the
			// action and the role as ended; it is marked as ended first, so the handler sees it as finished.
			realActor.Attack(trap);
			isEnded = true;
			Handler.OnRoleActionEnded(this, CurrentAction);
			Handler.OnRoleEnded(this);
		}
		
		public override void HandleAction(EntityActionType actionType) {
			
		}
	}
}
