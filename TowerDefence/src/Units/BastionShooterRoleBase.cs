/*
 * Base for roles that keep a villager at a bastion: subclasses supply the action list and a start
 * position. Take builds the list and places the villager there before the base Take, and Free
 * releases the villager's handling before clearing the list.
 */
using System.Collections.Generic;
using TowerDefence.Core;
using UnityEngine;

namespace TowerDefence.Units
{
	public abstract class BastionShooterRoleBase : EntityLoopRoleBase
	{
		protected Villager villager;
		protected Bastion bastion;
		
		protected abstract List<EntityAction> getActions();
		
		protected abstract Vector3 getStartPosition();
		
		public BastionShooterRoleBase(Villager aVillager, Bastion aBastion) : base(aVillager)
		{
			villager = aVillager;
			bastion = aBastion;
			// Shooter roles can't be stopped and walk back to their step after a pause.
			canBeStopped = false;
			isNeedToReturnToTheRole = true;
		}
		
		public override void Take (IRoleHandler aHandler)
		{
			actions = getActions();
			// The villager is moved directly to the start point rather than walked there, before
			// the role is handed to the actor.
			villager.GameObject.transform.position = getStartPosition();
			base.Take (aHandler);
		}
		
		public override void Free ()
		{
			villager.Handler.StopHandling(this);
			base.Free ();
			// The list is cleared only after base.Free, which still reads CurrentAction from it.
			actions.Clear();
		}
		
		public Bastion Bastion{ get{ return bastion; } }
		
		public Villager Villager{ get{ return villager; } }
	}
}
