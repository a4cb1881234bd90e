/*
 * Loops a stonework villager: on play the profession is set and an action handled. Every ended
 * action handles another unless the role has ended, and the end callback is empty.
 */
using UnityEngine;
using TowerDefence.Core;

namespace TowerDefence.Units
{
    public class StoneworkRoleHandler : EmptyRoleHandler
	{
		protected StoneworkVillagerRole theRole;
		public StoneworkRoleHandler(StoneworkVillagerRole role)
		{
			theRole = role;
		}
		
		public override void OnRolePlayed(IEntityRole entityRole)
		{
			theRole.Villager.Profession.Set();
			theRole.HandleAction();
		}

		public override void OnRoleActionEnded(IEntityRole entityRole, EntityAction endedAction)
		{
			if (!theRole.IsEnded)
			{
				theRole.HandleAction();
			}
		}

		public override void OnRoleEnded(IEntityRole entityRole)
		{
		}
	}
}
