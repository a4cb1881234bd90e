/*
 * Controls the single shooter of a hot rain tower. Detections raise a counter, and a role that is
 * played or found paused waits through the base class until the tower reports targets. After each
 * pour action every current target is shot, while an empty or null list sends the role back to
 * waiting. The move from fighting to building ejects the shooter at the entrance.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TowerDefence.Units
{
    public class HotRainRoleHandler : AngleTowerHandlerBase, TowerDefence.Core.IGameStateDelegate
	{
		private HotRain hotRain;

		private int targetCount = 0;

		private HotRainRole shooter = null;

		public HotRainRoleHandler(HotRain aHotRain)
		{
			hotRain = aHotRain;
		}

		public override void OnRolePlayed(IEntityRole entityRole)
		{
			base.OnRolePlayed(entityRole);
			TowerDefence.Core.GameHandler.GetInstance().AddGameStateDelegates(this);
			// With no detection counted, the role waits on the tower's own target list and can
			// resume even before OnTargetsDetected fires.
			if (targetCount <= 0)
			{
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
		
		public override void OnRoleStarted(IEntityRole entityRole)
		{
			base.OnRoleStarted(entityRole);
		}

		public override void OnRoleActionEnded(IEntityRole entityRole, EntityAction endedAction)
		{
			if (endedAction.ActionType == EntityActionType.PourLiquid)
			{
				List<Transform> targets = hotRain.GetTargets();
				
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
					// Each target is shot once per pour; three targets give three Shoot calls.
					for (int i = 0; i < targets.Count; i++)
					{
						hotRain.Shoot(targets[i]);
					}
				}
			}

			// Base end handling runs only after shooting, or for other action types.
			base.OnRoleActionEnded(entityRole, endedAction);
		}
		
		public override void OnRoleBreaked(IEntityRole entityRole)
		{
			base.OnRoleBreaked(entityRole);
			// The base call sets ended first, so a pending wait loop stops polling on its next
			// frame.
			entityRole.Stop();
		}
		
		public override void OnRoleEnded(IEntityRole entityRole)
		{
			base.OnRoleEnded(entityRole);
			if (entityRole.IsEnded)
			{
				entityRole.Stop();
			}
		}
		
		public HotRainRole Shooter
		{
			get { return shooter; }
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
		
		public virtual void OnTargetsLost()
		{
			targetCount = 0;
			// The wait pauses the shooter at once and plays it again when the tower next has
			// targets.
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
		
		public void OnGameStateChanged(TowerDefence.Core.GameState oldGameState, TowerDefence.Core.GameState newGameState)
		{
			if ( (newGameState == TowerDefence.Core.GameState.Building) &&
			    (oldGameState == TowerDefence.Core.GameState.Fighting) )
			{
				if (Shooter != null)
				{
					Shooter.Actor.GameUnit.GameObject.transform.position = hotRain.GetEntrance().position;
					hotRain.RemoveVillager(Shooter.Villager);
				}
			}
		}
		public void OnGameTechnicalLevelChanged(TowerDefence.GameTechnicalLevel techLevel)
		{
		}
		#endregion

		/// <summary>
		/// Supplies the tower whose targets the base wait polls.
		/// </summary>
		protected override TowerBase tower()
		{
			return hotRain;
		}
    }
}
