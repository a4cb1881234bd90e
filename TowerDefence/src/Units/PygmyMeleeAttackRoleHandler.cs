/*
 * Steps a pygmy's melee attack role one action at a time until it ends. Breaking or ending the
 * role both call its Stop, and the other callbacks stay no-ops.
 */
using UnityEngine;

namespace TowerDefence.Units
{
	internal class PygmyMeleeAttackRoleHandler : EmptyRoleHandler
	{
		private MeleeAttackRole theRole;

		public PygmyMeleeAttackRoleHandler(MeleeAttackRole role)
		{
			this.theRole = role;
		}

		public override void OnRolePlayed(IEntityRole entityRole)
		{
			this.theRole.HandleAction();
		}

		public override void OnRoleBreaked(IEntityRole entityRole)
		{
			this.theRole.Stop();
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
			this.theRole.Stop();
		}
	}
}
