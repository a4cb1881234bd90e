/*
 * Runs an entity through an ordered list of EntityAction steps and reports each change of state to
 * an IRoleHandler. Take binds the handler and passes the role to the actor. HandleAction plays
 * CurrentAction and routes its result into OnActionCommandCompleted, which advances currentIndex
 * and raises the started, action-ended and ended events. Pause and Free stop the running action.
 * Play resumes, and can first walk the actor back to the current step through a temporary action
 * that overrides the list entry.
 */
using UnityEngine;
using System.Collections.Generic;
using TowerDefence.Units;

namespace TowerDefence.Core
{
	public class EntityRoleBase : IEntityRole
	{
		/// <summary>
		/// While non-null, this takes precedence over the list entry in CurrentAction; Play puts
		/// the walk-back move here.
		/// </summary>
		protected EntityAction tmpAction;
		protected IEntity actor;
		protected IRoleHandler handler;

		protected bool isTaken;
		protected bool isEnded;
		protected int currentIndex;
		protected bool isPaused;
		/// <summary>
		/// When set, resuming from a pause first walks the actor to the current step's target
		/// before the handler is told the role is playing.
		/// </summary>
		protected bool isNeedToReturnToTheRole;

		protected List<EntityAction> actions = new List<EntityAction>();
		protected bool canBeStopped = true;
		
		/// <summary>
		/// Movement mode used for the walk-back action built in Play.
		/// </summary>
		protected EntityMovingType returnMovingType = EntityMovingType.Nodes;
		
		public EntityRoleBase(IEntity anActor)
		{
			actor = anActor;
		}
		
		/// <summary>
		/// Returns tmpAction if it is set, else actions[currentIndex] when that index is in range,
		/// else null (for example on an empty list). The setter writes only tmpAction, so assigning
		/// null brings back the list entry.
		/// </summary>
		public virtual EntityAction CurrentAction
		{
			get
			{
				if(tmpAction != null)
				{
					return tmpAction;
				}
				else if(actions != null && currentIndex < actions.Count)
				{
					return actions[currentIndex];
				}
				return null;
			}
			set
			{ 
				tmpAction = value; 
			}
		}
		
		public List<EntityAction> Actions{ get{ return actions; } }
		public bool IsTaken{ get{ return isTaken; } }
		/// <summary>
		/// Paused counts only while the role is taken and not ended, so a freed or finished role
		/// never reports paused.
		/// </summary>
		public bool IsPaused{ get{ return isPaused && isTaken && !isEnded; } }
		public bool IsPlayed{ get{ return isTaken && !isEnded && !isPaused; } }
		public bool IsEnded{ get { return isEnded; } }
		public bool CanBeStopped { get{ return canBeStopped; } }
		public IEntity Actor{ get{ return actor; } }
		public IRoleHandler Handler{ get{ return handler; } }
		
		public bool IsNeedToReturnToTheRole
		{
			get{ return isNeedToReturnToTheRole; }
			set{ isNeedToReturnToTheRole = value; }
		}
		
		public virtual void Take (IRoleHandler aHandler)
		{
			// A second Take while the role is taken, or a role with no actor, is ignored and keeps
			// the old handler.
			if(isTaken || actor == null)
			{
				return;
			}
			
			// The handler and index are set before StartNewRole, so anything the actor triggers
			// from it sees a fresh role at step 0.
			handler = aHandler;
			isTaken = true;
			isEnded = false;
			currentIndex = 0;
			actor.StartNewRole(this);
		}
		
		public virtual void Stop()
		{
			if(Actor == null)
			{
				return;
			}
			
			Actor.StopRole(this);
		}
		
		public virtual void Free()
		{
			isTaken = false;
			// isEnded is set before the action is stopped, so a failed completion caused by the
			// stop is reported as OnRoleBreaked. When there is no action, the break is reported
			// directly, and only if the role had not already ended.
			if(CurrentAction != null)
			{
				isEnded = true;
				CurrentAction.Stop();
			}
			else if(Handler != null && !isEnded)
			{
				isEnded = true;
				Handler.OnRoleBreaked(this);
			}
		}
		
		public virtual void Pause()
		{
			// isPaused is raised before the stop, so a completion caused by it hits the early
			// return in OnActionCommandCompleted.
			isPaused = true;
			if(CurrentAction != null)
			{
				CurrentAction.Stop();
			}
			
			if(Handler != null)
			{
				Handler.OnRolePaused(this);
			}
		}
		
		public virtual void Play()
		{
			if(!IsTaken)
			{
				return;
			}
			
			bool wasPaused = isPaused;
			isPaused = false;
			isEnded = false;
			
			// The move target is read from the step being resumed before tmpAction replaces it.
			// tmpAction is cleared whatever the result, but OnRolePlayed follows only on success.
			if(wasPaused && isNeedToReturnToTheRole)
			{
				CurrentAction = new EntityMoveAction(Actor, EntityActionType.Walking, CurrentAction.TargetPoint, returnMovingType, StaticVariables.DefaultEntitySpeed);
				CurrentAction.Play(
					successed => {
						tmpAction = null;
						if(successed)
						{
							playHelper();
						}
					});
			}
			else
			{
				playHelper();
			}
		}
		
		private void playHelper()
		{
			// An index out of range restarts at 0; with 4 actions, an index of 4 becomes 0.
			currentIndex = currentIndex >= 0 && currentIndex < actions.Count ? currentIndex : 0;
			Handler.OnRolePlayed(this);
		}
		
		public virtual void HandleAction()
		{
			// With no current action, such as on an empty list, the role is reported ended
			// straight away.
			Handler.OnRoleActionStarted(this);
			if(CurrentAction != null)
			{
				CurrentAction.Play(OnActionCommandCompleted);
				return;
			}
			Handler.OnRoleEnded(this);
		}
		
		public virtual void HandleAction(EntityActionType actionType)
		{
			// This needs a current action. Asking for the type that is already running does
			// nothing, and an unknown type leaves the role unchanged.
			if(CurrentAction.ActionType == actionType)
			{
				return;
			}
			
			int index = getIndexByActionType(actionType);
			if(index != -1)
			{
				CurrentAction.Stop();
				currentIndex = index;
				HandleAction();
			}
		}
		
		protected virtual void OnActionCommandCompleted(bool successed)
		{
			// A paused or handler-less role ignores completions unless it has ended, which drops
			// the result of an action stopped by Pause.
			if(Handler == null || IsPaused)
			{
				if(!IsEnded)
				{
					return;
				}
			}
			
			// A failure after Free has ended the role counts as a break, not as a finished step.
			if(!successed && IsEnded)
			{
				Handler.OnRoleBreaked(this);
				return;
			}

			// OnRoleStarted fires each time step 0 completes.
			if(currentIndex == 0)
			{
				Handler.OnRoleStarted(this);
			}

			// The finished action is captured before advancing, so the handler gets that action
			// and not the next step.
			EntityAction action = CurrentAction;
			calculateNextActionIndex();
			Handler.OnRoleActionEnded(this, action);
			
			if(IsEnded)
			{
				Handler.OnRoleEnded(this);
			}		
		}
		
		protected virtual void calculateNextActionIndex()
		{
			// With 3 actions, index 2 becomes 3, so isEnded is set and the index goes back to 2.
			currentIndex ++;
			if(currentIndex == Actions.Count)
			{
				isEnded = true;
				currentIndex = Actions.Count - 1;
			}
		}
		
		protected int getIndexByActionType(EntityActionType actionType)
		{
			for(int i = 0, len = actions.Count; i < len; i++)
			{
				if(actions[i].ActionType == actionType)
				{
					return i;
				}
			}	
			return -1;
		}
	}
}
