/*
 * Adds tower and trap reactions to the shared enemy logic for one pygmy. A fighting tower starts a
 * single ranged attack for the pygmy's lifetime, and a detected trap starts a melee attack unless
 * one is already taken. Losing a target stops the matching role and drops the reference.
 */
using UnityEngine;

namespace TowerDefence.Units
{
	public class PygmyRoleHandler : EnemyRoleHandlerBase
	{
		protected IdleStandRole idleStandRole;

		protected MeleeAttackRole meleeAttackRole;

		protected RangedAttackRole rangedAttackRole;

		protected FallRole fallRole;

		protected RaisingResourceRole raisingResourceRole;

		protected Pygmy pygmy;

		/// <summary>
		/// Set on the first ranged attack and never cleared here, so towers detected later are
		/// ignored.
		/// </summary>
		protected bool attacked;

		public PygmyRoleHandler(Pygmy aPygmy)
		{
			this.pygmy = aPygmy;
		}

		public override void OnDetected(TowerBase tower)
		{
			if (!tower.IsFights() || this.attacked)
			{
				return;
			}
			if (this.rangedAttackRole != null && this.rangedAttackRole.IsTaken)
			{
				return;
			}
			this.rangedAttackRole = new RangedAttackRole(this.enemy(), tower);
			this.handlers.Add(this.rangedAttackRole, new RangedAttackRoleHandler(this.rangedAttackRole));
			this.rangedAttackRole.Take(this);
			this.attacked = true;
		}

		public override void OnLost(TowerBase tower)
		{
			if (this.rangedAttackRole == null)
			{
				return;
			}
			// A ranged role that is not playing is only forgotten, not stopped.
			if (this.rangedAttackRole.IsPlayed)
			{
				this.rangedAttackRole.Stop();
			}
			this.rangedAttackRole = null;
		}

		public override void OnDetected(TrapBase trap)
		{
			if (this.meleeAttackRole != null && this.meleeAttackRole.IsTaken)
			{
				return;
			}
			this.meleeAttackRole = new MeleeAttackRole(this.enemy(), trap);
			this.handlers.Add(this.meleeAttackRole, new PygmyMeleeAttackRoleHandler(this.meleeAttackRole));
			this.meleeAttackRole.Take(this);
		}

		public override void OnLost(TrapBase trap)
		{
			if (this.meleeAttackRole == null)
			{
				return;
			}
			this.meleeAttackRole.Stop();
			this.meleeAttackRole = null;
		}

		public override void OnActorAdded(IEntity entity)
		{
			// Adding another entity, or adding again once the movement context exists, is logged
			// and ignored.
			if (entity != this.pygmy || this.movementSharedContext != null)
			{
				Debug.LogError("[PygmyRoleHandler::OnActorAdded] try to use handler twice");
				return;
			}
			base.OnActorAdded(entity);
		}

		protected override Enemy enemy()
		{
			return this.pygmy;
		}
	}
}
