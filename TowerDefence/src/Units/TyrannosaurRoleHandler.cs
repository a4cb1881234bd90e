/*
 * Binds the shared enemy role logic to one tyrannosaur; adding any other entity, or adding again
 * after the movement context exists, is logged as an error and ignored.
 */
using UnityEngine;

namespace TowerDefence.Units
{
	public class TyrannosaurRoleHandler : EnemyRoleHandlerBase
	{
		protected JumpRole jumpRole;

		protected Tyrannosaur tyrannosaur;

		public TyrannosaurRoleHandler(Tyrannosaur aTyrannosaur)
		{
			this.tyrannosaur = aTyrannosaur;
		}

		public override void OnActorAdded(IEntity entity)
		{
			if (entity != this.tyrannosaur || this.movementSharedContext != null)
			{
				Debug.LogError("[TyrannosaurRoleHandler::OnActorAdded] try to use the handler twice");
				return;
			}
			base.OnActorAdded(entity);
		}

		protected override Enemy enemy()
		{
			return this.tyrannosaur;
		}
	}
}
