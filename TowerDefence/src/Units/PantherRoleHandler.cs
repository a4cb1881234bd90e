/*
 * Binds the shared enemy role logic to one panther; adding any other entity, or adding again after
 * the movement context exists, is logged as an error and ignored.
 */
using UnityEngine;

namespace TowerDefence.Units
{
	public class PantherRoleHandler : EnemyRoleHandlerBase
	{
		protected JumpRole jumpRole;

		protected PickResourceRole pickResourceRole;

		protected Panther panther;

		public PantherRoleHandler(Panther aPanther)
		{
			this.panther = aPanther;
		}

		public override void OnActorAdded(IEntity entity)
		{
			if (entity != this.panther || this.movementSharedContext != null)
			{
				Debug.LogError("[PantherRoleHandler::OnActorAdded] try to use handler twice");
				return;
			}
			base.OnActorAdded(entity);
		}

		protected override Enemy enemy()
		{
			return this.panther;
		}
	}
}
