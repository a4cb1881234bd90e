/*
 * Backward enemy movement role. It retags the shared path points as DraggingResource actions, so
 * MovementRoleBase.Play walks them from the nearest point back toward the first.
 */
using UnityEngine;
using TowerDefence.Core;

namespace TowerDefence.Units {
	public class DraggingResourceRole : MovementRoleBase {
		public DraggingResourceRole(Enemy anActor): base(anActor) {
		}

		protected override void updateMovmentContext() {
			actions = movementSharedContext.UpdatePoints(EntityActionType.DraggingResource);
		}

		protected override EnemyMoveDirection direction() {
			return EnemyMoveDirection.Backward;
		}
	}
}
