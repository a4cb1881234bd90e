/*
 * Follows roles: told when an actor joins, when a role starts, plays, pauses, breaks or ends, and
 * around each of its actions.
 */
namespace TowerDefence.Units
{
	public interface IRoleHandler
	{
		void OnActorAdded(IEntity entity);
		void OnRolePlayed(IEntityRole entityRole);
		void OnRolePaused(IEntityRole entityRole);
		void OnRoleBreaked(IEntityRole entityRole);
		void OnRoleStarted(IEntityRole entityRole);
		void OnRoleActionStarted(IEntityRole entityRole);
		void OnRoleActionEnded(IEntityRole entityRole, EntityAction endedAction);
		void OnRoleEnded(IEntityRole entityRole);
	}
}
