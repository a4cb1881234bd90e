/*
 * Binds the shared enemy role logic to one cave bear; adding any other entity, or adding again
 * once the movement context exists, is ignored without a log.
 */
using UnityEngine;

namespace TowerDefence.Units
{
	public class CaveBearRoleHandler : EnemyRoleHandlerBase
	{
		protected PickResourceRole pickResourceRole;

		protected CaveBear caveBear;

		public CaveBearRoleHandler(CaveBear aCaveBear)
		{
			this.caveBear = aCaveBear;
		}

		public override void OnActorAdded(IEntity entity_)
		{
			if (entity_ != this.caveBear || this.movementSharedContext != null)
			{
				return;
			}
			base.OnActorAdded(entity_);
		}

		protected override Enemy enemy()
		{
			return this.caveBear;
		}
	}
}
