/*
 * Steps the role in which an enemy picks up a package. On end it stops the role without resuming
 * earlier roles and then calls the completion callback with true; breaking only calls the role's
 * Stop.
 */
using UnityEngine;

namespace TowerDefence.Units
{
	internal class RaisingResourceRoleHandler : EmptyRoleHandler
	{
		private RaisingResourceRole theRole;

		private OnCommandComplite onComplite;

		public RaisingResourceRoleHandler(RaisingResourceRole role, OnCommandComplite onComplite)
		{
			this.theRole = role;
			this.onComplite = onComplite;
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
			this.theRole.Actor.StopRoleWhitoutResumingPrevious(this.theRole);
			this.onComplite(true);
		}
	}
}
