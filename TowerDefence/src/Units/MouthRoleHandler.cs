using UnityEngine;
using System.Collections.Generic;


namespace TowerDefence.Units
{
    /// <summary>
    /// Stone-throwing tower handler; damage is applied when each throw action ends, once for every
    /// current target.
    /// </summary>
    public class MouthRoleHandler : AngleTowerHandlerBase, TowerDefence.Core.IGameStateDelegate
	{
		protected Mouth mouth;

		private MouthVillagerRole shooter = null;

		private int targetCount = 0;

		public MouthRoleHandler(Mouth aMouth)
		{
			mouth = aMouth;
		}


		public override void OnRolePlayed(IEntityRole entityRole)
		{
			base.OnRolePlayed(entityRole);
            TowerDefence.Core.GameHandler.GetInstance().AddGameStateDelegates(this);
            if (targetCount <= 0)
			{
				// Shooter must be set before the role plays, or this throws.
				wait(Shooter.Villager, entityRole);
			}
			else
			{
				Shooter.HandleAction();
			}
		}

		public override void OnRolePaused(IEntityRole entityRole)
		{
		}

        public override void OnRoleActionEnded(IEntityRole entityRole, EntityAction endedAction)
		{
			if (endedAction.ActionType == EntityActionType.ThrowStone)
			{
				List<Transform> targets = mouth.GetTargets();
				// With nothing in range the role waits for targets too, and is not continued from here.
				if (targets == null)
				{
					wait(Shooter.Villager, entityRole);
					return;
				}
				else if (targets.Count == 0)
				{
					wait(Shooter.Villager, entityRole);
					return;
				}
				else
				{
					for (int i = 0; i < targets.Count; i++)
					{
						mouth.Shoot(targets[i]);
					}
				}
			}

			base.OnRoleActionEnded(entityRole, endedAction);
		}
		
		public override void OnRoleEnded(IEntityRole entityRole)
		{
			base.OnRoleEnded(entityRole);
			if (entityRole.IsEnded)
			{
				entityRole.Stop();
			}
		}
		
		public MouthVillagerRole Shooter
		{
			get { return shooter; }
			// The old actor is removed before the new one is initialised, so a shooter that is
			// reassigned to itself stays set up.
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
		public override void OnRoleBreaked(IEntityRole entityRole)
		{
			base.OnRoleBreaked(entityRole);
			entityRole.Stop();
		}
		
		public virtual void OnTargetsLost()
		{
			targetCount = 0;
			if (targetCount <= 0)
			{
				if (Shooter != null)
				{
					wait(Shooter.Villager, Shooter);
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
		/// <summary>
		/// Counts detections; a paused shooter starts a wait, which plays it again as soon as
		/// targets are present. A working shooter is left alone.
		/// </summary>
		public void OnTargetsDetected()
		{
			targetCount ++;
			if ((Shooter != null) && (Shooter.IsPaused))
			{
				wait(Shooter.Villager, Shooter);
			}
		}

		#region IGameStateDelegate
		
		/// <summary>
		/// When fighting turns to building, the shooter is moved to the tower entrance and
		/// released.
		/// </summary>
		public void OnGameStateChanged(TowerDefence.Core.GameState oldGameState, TowerDefence.Core.GameState newGameState)
		{
			if ( (newGameState == TowerDefence.Core.GameState.Building) &&
			    (oldGameState == TowerDefence.Core.GameState.Fighting) )
			{
				if (Shooter != null)
				{
					Shooter.Actor.GameUnit.GameObject.transform.position = mouth.GetEntrance().position;
					mouth.RemoveVillager(Shooter.Villager);
				}
			}
		}
		public void OnGameTechnicalLevelChanged(TowerDefence.GameTechnicalLevel techLevel)
		{
		}
		#endregion

		protected override TowerBase tower()
		{
			return mouth;
		}
    }
}
