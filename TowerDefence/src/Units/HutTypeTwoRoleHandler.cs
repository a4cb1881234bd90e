/*
 * Repeats a second-type hut villager's actions: the profession is set when the role plays and the
 * role handles an action. Each finished action is followed by another until the role is ended.
 */
using UnityEngine;

namespace TowerDefence.Units
{
    public class HutTypeTwoRoleHandler : EmptyRoleHandler
	{
		protected HutTypeTwoVillagerRole theRole;
		public HutTypeTwoRoleHandler(HutTypeTwoVillagerRole role)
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
            if(!theRole.IsEnded)
            {
                theRole.HandleAction();
            }
		}

		public override void OnRoleEnded(IEntityRole entityRole)
		{
		}
	}
}
