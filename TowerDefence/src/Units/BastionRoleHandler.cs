/*
 * Drives up to two shooter villagers in a bastion. Target detections raise a counter and play
 * paused shooters; a lost-targets call zeroes it and pauses them, and a role played with a zero
 * counter pauses itself. Each stone-throw action launches one projectile per current target.
 * Moving from fighting to building sends both shooters out through the entrance.
 */
using UnityEngine;
using TowerDefence.Core;
using System.Collections.Generic;

namespace TowerDefence.Units
{
    public class BastionRoleHandler : ProfessinVillagerRoleHandler, IGameStateDelegate
    {
        private Bastion bastion;

		/// <summary>
		/// Detections since the last OnTargetsLost; while it is zero, a played role pauses instead
		/// of acting.
		/// </summary>
		private int targetCount = 0;

		private BastionShooterRole shooter = null;
		private BastionShooterRoleTwo shooterTwo = null;

        public BastionRoleHandler(Bastion aBastion)
        {
			bastion = aBastion;
        }

        public override void OnRolePlayed(IEntityRole entityRole)
        {
            base.OnRolePlayed(entityRole);
			// Registered here, on play, so the handler hears the fight-to-build change that ejects
			// the shooters.
			GameHandler.GetInstance().AddGameStateDelegates(this);
			if (targetCount <= 0)
			{
				entityRole.Pause();
			}
			else
			{
				// Only the two shooter roles are driven further; a role matching neither gets no
				// action from here.
				if (entityRole == ShooterTwo)
				{
					ShooterTwo.HandleAction();
				}
				else
				if (entityRole == Shooter)
				{
					Shooter.HandleAction();
				}
			}
		}
		public override void OnRolePaused(IEntityRole entityRole)
		{
		}

        public override void OnRoleActionStarted(IEntityRole entityRole)
        {
            base.OnRoleActionStarted(entityRole);
            // Only a stone throw fires. With two targets, the villager turns to the first and a
            // stone is launched at it, then it turns to the second and a second stone follows,
            // each carrying the bastion's current damage.
            if (entityRole.CurrentAction.ActionType == EntityActionType.ThrowStone)
			{
				List<Transform> targets = bastion.GetTargets();
				// A null list pauses the role; an empty list launches nothing but leaves the role
				// running.
				if (targets == null)
				{
					entityRole.Pause();
					return;
				}
                Villager villager = entityRole.Actor as Villager;
				for (int i = 0; i < targets.Count; i++)
				{
					// The target's height is swapped for the villager's own, so the villager turns
					// only around its vertical axis.
					villager.transform.LookAt(new Vector3(targets[i].transform.position.x, villager.transform.position.y, targets[i].transform.position.z));
                    ProjectileBase.InstantiateProjectile(villager.StoneProjectile_, villager.ThrowStonePoint_, targets[i], bastion.DamageToEnemy());
				}
			}
        }


        public override void OnRoleActionEnded(IEntityRole entityRole, EntityAction endedAction)
        {
            base.OnRoleActionEnded(entityRole, endedAction);
        }

        public override void OnRoleBreaked(IEntityRole entityRole)
        {
            base.OnRoleBreaked(entityRole);
            entityRole.Stop();
        }

        public override void OnRoleEnded(IEntityRole entityRole)
        {
            base.OnRoleEnded(entityRole);
			// Only a role that reports itself ended is stopped.
			if (entityRole.IsEnded)
			{
				entityRole.Stop();
			}
        }

        public BastionShooterRole Shooter
        {
            get { return shooter; }
            // The old actor is removed before the new one is initialised, so replacing a shooter
            // with the same actor leaves it set up.
            set 
			{
				if (shooter != null)
				{
					remove(shooter.Actor);
				}
 				if (value != null)
				{
					init(value.Actor, value.Villager.SimpleVillagerProfession);
				}
				shooter = value;
			}
        }

		public BastionShooterRoleTwo ShooterTwo
		{
			get { return shooterTwo; }
			set 
			{
				if (shooterTwo != null)
				{
					remove(shooterTwo.Actor);
				}
 				if (value != null)
				{
					init(value.Actor, value.Villager.SimpleVillagerProfession);
				}
				shooterTwo = value;
			}
		}

		/// <summary>
		/// The tower has no target left, so the count starts again from zero and both shooters
		/// pause until the next detection.
		/// </summary>
		public virtual void OnTargetsLost()
		{
			targetCount = 0;
			if (targetCount <= 0)
			{
				if (Shooter != null)
				{
					Shooter.Pause();
				}
				if (ShooterTwo != null)
				{
					ShooterTwo.Pause();
				}
				return;
			}
		}
        public void BeforeAttack(Transform trans)
        {
        }
        public void AfterAttack()
        {
        }
        public void OnTargetsDetected()
        {
            // Any detection lifts the count above zero, and paused shooters play again only while
            // the bastion is not killed.
            targetCount ++;
			if ( (Shooter != null) && (Shooter.IsPaused) && (!bastion.IsKilled)  )
            {
                Shooter.Play();
            }
			if ( (ShooterTwo != null) && (ShooterTwo.IsPaused) && (!bastion.IsKilled) )
			{
				ShooterTwo.Play();
			}
		}

		#region IGameStateDelegate
		
		public void OnGameStateChanged(GameState oldGameState, GameState newGameState)
		{
			if (newGameState == GameState.Building &&
				oldGameState == GameState.Fighting)
			{
                // Each shooter is placed at the bastion entrance before the bastion removes its
                // villager.
                if (Shooter != null)
			    {
				    Shooter.Actor.GameUnit.GameObject.transform.position = bastion.GetEntrance().position;
				    bastion.RemoveVillager(Shooter.Villager);
			    }

                if(ShooterTwo != null)
                {
                    ShooterTwo.Actor.GameUnit.GameObject.transform.position = bastion.GetEntrance().position;
                    bastion.RemoveVillager(ShooterTwo.Villager);
                }
			}
		}
		public void OnGameTechnicalLevelChanged(GameTechnicalLevel techLevel)
		{
		}
		#endregion
	}
}
