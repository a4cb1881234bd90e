/*
 * Steps a ranged attack role action by action. Each finished RangedAttack action applies the
 * enemy's attack to the role's target before the next action is requested, and ending or breaking
 * calls the role's Stop.
 */
using UnityEngine;

namespace TowerDefence.Units
{
	internal class RangedAttackRoleHandler : EmptyRoleHandler
	{
		private RangedAttackRole theRole;

		public RangedAttackRoleHandler(RangedAttackRole role)
		{
			this.theRole = role;
		}

		public override void OnRolePlayed(IEntityRole entityRole)
		{
			this.theRole.HandleAction();
		}

		public override void OnRoleActionEnded(IEntityRole entityRole, EntityAction endedAction)
		{
			if (endedAction.ActionType == EntityActionType.RangedAttack)
			{
				this.theRole.Enemy.Attack(this.theRole.Target);
			}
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
