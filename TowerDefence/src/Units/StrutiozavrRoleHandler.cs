/*
 * Adds trap handling to the shared enemy logic for one strutiozavr. A detected trap starts a melee
 * attack, resumes a paused one, or is ignored while one plays; losing the trap stops the attack
 * and drops it. Adding any entity but its own, or adding twice, is logged and ignored.
 */
using UnityEngine;

namespace TowerDefence.Units
{
	public class StrutiozavrRoleHandler : EnemyRoleHandlerBase
	{
		protected MeleeAttackRole meleeAttackRole;

		protected PickResourceRole pickResourceRole;

		protected Strutiozavr strutiozavr;

		public StrutiozavrRoleHandler(Strutiozavr aStrutiozavr)
		{
			this.strutiozavr = aStrutiozavr;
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
			// Reached when there is no role, or the old one is neither playing nor paused, for
			// example after it ended.
			this.meleeAttackRole = new MeleeAttackRole(this.enemy(), trap);
			this.handlers.Add(this.meleeAttackRole, new StrutiozavrMeleeAttackRoleHandler(this.meleeAttackRole));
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
			if (entity != this.strutiozavr || this.movementSharedContext != null)
			{
				Debug.LogError("[StrutiozavrRoleHandler::OnActorAdded] try to use handler twice");
				return;
			}
			base.OnActorAdded(entity);
		}

		protected override Enemy enemy()
		{
			return this.strutiozavr;
		}
	}
}
