/*
 * Steps the move-out role one action at a time. When it ends, the role is stopped without resuming
 * earlier roles and the enemy's handler is told its path ended, which first finishes the attack
 * and on a later call despawns the enemy.
 */
using UnityEngine;

namespace TowerDefence.Units
{
	internal class GotDamageAndMoveOutRoleHandler : EmptyRoleHandler
	{
		private GotDamageAndMoveOutRole theRole;

		public GotDamageAndMoveOutRoleHandler(GotDamageAndMoveOutRole role)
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
			enemy.StopRoleWhitoutResumingPrevious(this.theRole);
			enemy.Handler.OnPathEnded(enemy);
		}
	}
}
