/*
 * Gives a villager a stone-throwing job on a bastion. The villager starts at the bastion's
 * take-stone point and gets a list of actions that the bastion builds for it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TowerDefence.Units
{
    public class BastionShooterRole : BastionShooterRoleBase
    {
        public BastionShooterRole(Villager aVillager, Bastion aBastion) : base(aVillager, aBastion)
        {
        }

        protected override Vector3 getStartPosition()
        {
            return bastion.TakeStonePosition.position;
        }

        protected override List<EntityAction> getActions()
        {
            // The actions are added in this order: take a stone, carry it, throw it, then go for a
            // stone again.
            List<EntityAction> actions = new List<EntityAction>();

            actions.Add(bastion.GetTakeStoneAction(villager));
            actions.Add(bastion.GetCarryStoneAction(villager));
            actions.Add(bastion.GetThrowStoneAction(villager));
            actions.Add(bastion.GetGoForStoneAction(villager));

            return actions;
        }
    }
}
