/*
 * Does the same stone-throwing job as the first shooter role, but at the bastion's second station.
 * It uses that station's own take-stone point and the "Two" version of each action.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TowerDefence.Units
{
    public class BastionShooterRoleTwo : BastionShooterRoleBase
    {
        public BastionShooterRoleTwo(Villager aVillager, Bastion aBastion) : base(aVillager, aBastion)
        {
        }

        protected override Vector3 getStartPosition()
        {
            return bastion.TakeStonePositionTwo.position;
        }

        protected override List<EntityAction> getActions()
        {
            // The four second-station actions follow the same order: take, carry, throw, go for
            // stone.
            List<EntityAction> actions = new List<EntityAction>();

            actions.Add(bastion.GetTakeStoneTwoAction(villager));
            actions.Add(bastion.GetCarryStoneTwoAction(villager));
            actions.Add(bastion.GetThrowStoneTwoAction(villager));
            actions.Add(bastion.GetGoForStoneTwoAction(villager));

            return actions;
        }
    }
}
