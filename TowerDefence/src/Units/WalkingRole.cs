/*
 * Forward movement role that retags the shared path points as Walking; Play resumes from the point
 * after the nearest one.
 */
using UnityEngine;
using TowerDefence.Core;

namespace TowerDefence.Units {
	public class WalkingRole : MovementRoleBase {
        public WalkingRole(Enemy anActor) : base(anActor) {
        }

		protected override void updateMovmentContext() {
			actions = movementSharedContext.UpdatePoints(EntityActionType.Walking);
		}

		protected override EnemyMoveDirection direction() {
			return EnemyMoveDirection.Forward;
		}
	}
}
