/*
 * Runs the role in which an enemy carries resources. On play it hands the enemy either the given
 * package or a pack taken from the cave, then steps the role action by action. On end it stops the
 * role without resuming earlier ones and reports the path end to the enemy's handler.
 */
using TowerDefence.Core;
using UnityEngine;

namespace TowerDefence.Units
{
	internal class DraggingResourceRoleHandler : EmptyRoleHandler
	{
		private DraggingResourceRole theRole;

		private StolenPackage thePackage;

		public DraggingResourceRoleHandler(DraggingResourceRole role, StolenPackage package)
		{
			this.theRole = role;
			this.thePackage = package;
		}

		public override void OnRolePlayed(IEntityRole entityRole)
		{
			Enemy enemy = (Enemy)this.theRole.Actor;
			if (this.thePackage != null)
			{
				enemy.SetResourcePack(this.thePackage);
			}
			else
			{
				ResourcePack resources = Cave.GetInstance().GetResources(this.theRole.Enemy);
				if (resources != null)
				{
					enemy.SetResourcePack(resources);
				}
				else
				{
					Debug.Log("[DraggingResourceRoleHandler::OnRolePlayed] pack == null");
					// With no pack and no handler set on the role, no action is started.
					if (this.theRole.Handler == null)
					{
						return;
					}
				}
			}
			this.theRole.HandleAction();
		}

		public override void OnRoleBreaked(IEntityRole entityRole)
		{
			this.theRole.Stop();
		}

		public override void OnRoleActionEnded(IEntityRole entityRole, EntityAction endedAction)
		{
			if (!this.theRole.IsEnded)
			{
				this.theRole.HandleAction();
			}
		}

		public override void OnRoleEnded(IEntityRole entityRole)
		{
			Enemy enemy = (Enemy)this.theRole.Actor;
			enemy.StopRoleWhitoutResumingPrevious(this.theRole);
			enemy.Handler.OnPathEnded(enemy);
		}
	}
}
