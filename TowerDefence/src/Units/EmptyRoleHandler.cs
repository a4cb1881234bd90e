/*
 * Implements every role callback as an empty virtual method, so concrete handlers override only
 * the events they react to and inherit a no-op for the rest; used directly, it ignores all role
 * events.
 */
using UnityEngine;

namespace TowerDefence.Units
{
	public class EmptyRoleHandler : IRoleHandler
	{
		public EmptyRoleHandler()
		{
		}

		public virtual void OnActorAdded(IEntity entity)
		{
		}

		public virtual void OnActorRemoved(IEntity entity)
		{
		}

		public virtual void OnBreakAllRoles()
		{
		}

		public virtual void OnRolePlayed(IEntityRole entityRole)
		{
		}

		public virtual void OnRolePaused(IEntityRole entityRole)
		{
		}

		public virtual void OnRoleBreaked(IEntityRole entityRole)
		{
		}

		public virtual void OnRoleStarted(IEntityRole entityRole)
		{
		}

		public virtual void OnRoleActionStarted(IEntityRole entityRole)
		{
		}

		public virtual void OnRoleActionEnded(IEntityRole entityRole, EntityAction endedAction)
		{
		}

		public virtual void OnRoleEnded(IEntityRole entityRole)
		{
		}
	}
}
