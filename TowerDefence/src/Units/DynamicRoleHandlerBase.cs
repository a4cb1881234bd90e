/*
 * Routes each role callback to the handler registered for that role instance in the handlers map,
 * so one actor-level handler can host many short-lived roles, each with its own logic. Callbacks
 * for roles without an entry are ignored. Breaking all roles stops every taken role that has not
 * ended and empties the map.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TowerDefence.Units
{
	public class DynamicRoleHandlerBase : IRoleHandler
	{
		/// <summary>
		/// Keyed by role instance; subclasses add the entry before taking the role, and each new
		/// role instance gets its own key.
		/// </summary>
		protected Dictionary<IEntityRole, IRoleHandler> handlers = new Dictionary<IEntityRole, IRoleHandler>();

		public DynamicRoleHandlerBase()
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
			// Iterating over a copy keeps the loop valid if stopping a role removes map entries,
			// which would otherwise throw during enumeration.
			List<IEntityRole> roles = new List<IEntityRole>(this.handlers.Keys);
			foreach (IEntityRole role in roles)
			{
				if (role.IsTaken && !role.IsEnded)
				{
					role.Stop();
				}
			}
			this.handlers.Clear();
		}

		public virtual void OnRolePlayed(IEntityRole entityRole)
		{
			if (this.handlers.ContainsKey(entityRole))
			{
				this.handlers[entityRole].OnRolePlayed(entityRole);
			}
		}

		public virtual void OnRolePaused(IEntityRole entityRole)
		{
			if (this.handlers.ContainsKey(entityRole))
			{
				this.handlers[entityRole].OnRolePaused(entityRole);
			}
		}

		public virtual void OnRoleBreaked(IEntityRole entityRole)
		{
			if (this.handlers.ContainsKey(entityRole))
			{
				this.handlers[entityRole].OnRoleBreaked(entityRole);
			}
		}

		public virtual void OnRoleStarted(IEntityRole entityRole)
		{
			if (this.handlers.ContainsKey(entityRole))
			{
				this.handlers[entityRole].OnRoleStarted(entityRole);
			}
		}

		public virtual void OnRoleActionStarted(IEntityRole entityRole)
		{
			if (this.handlers.ContainsKey(entityRole))
			{
				this.handlers[entityRole].OnRoleActionStarted(entityRole);
			}
		}

		public virtual void OnRoleActionEnded(IEntityRole entityRole, EntityAction endedAction)
		{
			if (this.handlers.ContainsKey(entityRole))
			{
				this.handlers[entityRole].OnRoleActionEnded(entityRole, endedAction);
			}
		}

		public virtual void OnRoleEnded(IEntityRole entityRole)
		{
			if (this.handlers.ContainsKey(entityRole))
			{
				this.handlers[entityRole].OnRoleEnded(entityRole);
			}
		}
	}
}
