/*
 * Adds tower and trap reactions to the shared enemy logic for one thick pygmy. Unlike the plain
 * pygmy, ranged attacks can repeat: a fighting tower resumes a paused attack, leaves a running one
 * alone, or starts a new one. Traps are handled the same way with melee attacks. Losing a target
 * stops its role and drops the reference, so the next detection begins fresh.
 */
using UnityEngine;

namespace TowerDefence.Units
{
	public class ThickPygmyRoleHandler : EnemyRoleHandlerBase
	{
		protected MeleeAttackRole meleeAttackRole;

		protected RangedAttackRole rangedAttackRole;

		protected ShieldBlockRole shieldBlockRole;

		protected GettingStunRole gettingStunRole;

		protected RaisingResourceRole raisingResourceRole;

		protected ThickPygmy thickPygmy;

		public ThickPygmyRoleHandler(ThickPygmy aThickPygmy)
		{
			this.thickPygmy = aThickPygmy;
		}

		public override void OnDetected(TowerBase tower)
		{
			// Towers that are not fighting are never attacked.
			if (!tower.IsFights())
			{
				return;
			}
			if (this.rangedAttackRole != null && this.rangedAttackRole.IsPlayed && !this.rangedAttackRole.IsPaused)
			{
				return;
			}
			if (this.rangedAttackRole != null && this.rangedAttackRole.IsPaused)
			{
				this.rangedAttackRole.Play();
				return;
			}
			this.rangedAttackRole = new RangedAttackRole(this.enemy(), tower);
			this.handlers.Add(this.rangedAttackRole, new RangedAttackRoleHandler(this.rangedAttackRole));
			this.rangedAttackRole.Take(this);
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
			if (this.meleeAttackRole != null && this.meleeAttackRole.IsPlayed && !this.meleeAttackRole.IsPaused)
			{
				return;
			}
			if (this.meleeAttackRole != null && this.meleeAttackRole.IsPaused)
			{
				this.meleeAttackRole.Play();
				return;
			}
			this.meleeAttackRole = new MeleeAttackRole(this.enemy(), trap);
			this.handlers.Add(this.meleeAttackRole, new ThickPygmyMeleeAttackRoleHandler(this.meleeAttackRole));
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
			// Adding another entity, or adding after the movement context exists, is logged and
			// ignored, so the handler serves one thick pygmy once.
			if (entity != this.thickPygmy || this.movementSharedContext != null)
			{
				Debug.LogError("[ThickPygmyRoleHandler::OnActorAdded]");
				return;
			}
			base.OnActorAdded(entity);
		}

		protected override Enemy enemy()
		{
			return this.thickPygmy;
		}
	}
}
