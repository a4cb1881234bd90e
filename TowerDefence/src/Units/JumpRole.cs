/*
 * Forward movement role that retags the shared path points as Jump actions; Play then resumes from
 * the point after the nearest one.
 */
using UnityEngine;
using TowerDefence.Core;

namespace TowerDefence.Units {
	public class JumpRole : MovementRoleBase {
		public JumpRole(Enemy anActor) : base(anActor) {
            
		}

		protected override void updateMovmentContext() {
			actions = movementSharedContext.UpdatePoints(EntityActionType.Jump);
		}

		protected override EnemyMoveDirection direction() {
			return EnemyMoveDirection.Forward;
		}
	}
}
