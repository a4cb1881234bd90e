/*
 * Steps an enemy's walking role one action at a time. When it ends, the role is stopped without
 * resuming earlier roles and the enemy's handler is told the cave was reached; breaking calls the
 * role's Stop.
 */
using UnityEngine;

namespace TowerDefence.Units
{
	internal class WalkingRoleHandler : EmptyRoleHandler
	{
		private WalkingRole theRole;

		public WalkingRoleHandler(WalkingRole role)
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

		public override void OnRoleBreaked(IEntityRole entityRole)
		{
			this.theRole.Stop();
		}

		public override void OnRoleEnded(IEntityRole entityRole)
		{
			Enemy enemy = (Enemy)this.theRole.Actor;
			this.theRole.Actor.StopRoleWhitoutResumingPrevious(this.theRole);
			enemy.Handler.OnCaveReached(enemy);
		}
	}
}
