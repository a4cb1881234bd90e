/*
 * Plays the damage reaction as a sequence of actions, requesting the next one until the role ends.
 * Both ending and breaking call the role's own Stop rather than the no-resume path used by the
 * movement roles.
 */
using UnityEngine;

namespace TowerDefence.Units
{
	internal class GettingDamageRoleHandler : EmptyRoleHandler
	{
		private GettingDamageRole theRole;

		public GettingDamageRoleHandler(GettingDamageRole role)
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
			this.theRole.Stop();
		}
	}
}
