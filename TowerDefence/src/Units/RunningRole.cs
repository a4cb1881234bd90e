/*
 * Forward movement role that retags the shared path points as Running; Play resumes from the point
 * after the nearest one.
 */
using UnityEngine;
using TowerDefence.Core;

namespace TowerDefence.Units {
	public class RunningRole : MovementRoleBase {
		public RunningRole(Enemy anActor): base(anActor) {
		}

		protected override void updateMovmentContext() {
			actions = movementSharedContext.UpdatePoints(EntityActionType.Running);
		}

		protected override EnemyMoveDirection direction() {
			return EnemyMoveDirection.Forward;
		}
	}
}
