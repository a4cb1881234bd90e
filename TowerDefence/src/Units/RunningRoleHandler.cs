/*
 * Steps a running role until it ends, then stops it without resuming earlier roles and tells the
 * enemy's handler the cave was reached, which starts resource dragging the first time. Breaking is
 * left to the inherited no-op.
 */
using UnityEngine;

namespace TowerDefence.Units
{
	internal class RunningRoleHandler : EmptyRoleHandler
	{
		private RunningRole theRole;

		public RunningRoleHandler(RunningRole role)
		{
			this.theRole = role;
		}

		public override void OnRolePlayed(IEntityRole entityRole)
		{
			this.theRole.HandleAction();
		}

		public override void OnRoleActionEnded(IEntityRole entityRole, EntityAction endedAction)
		{
			if (!this.theRole.IsEnded)
			{
				this.theRole.HandleAction();
			}
		}

		public override void OnRoleEnded(IEntityRole entityRole)
		{
			Enemy enemy = (Enemy)this.theRole.Actor;
			this.theRole.Actor.StopRoleWhitoutResumingPrevious(this.theRole);
			enemy.Handler.OnCaveReached(enemy);
		}
	}
}
