/*
 * Base step of a role: it holds a target, either a live Transform or a fixed point, and an
 * animation clip looked up from the actor for its action type. Play stops the actor's current
 * animation and then calls Execute, which subclasses override to do the step's work. Completion is
 * reported through the OnCommandComplite callback.
 */
using System;
using TowerDefence.Core;
using UnityEngine;

namespace TowerDefence.Units
{
	[Serializable]
	public class EntityAction
	{	
		protected EntityActionType actionType;
		protected Transform targetTransform;
		protected Vector3 targetPoint;
		protected IEntity actor;
		protected AnimationClip clip;
		
		public EntityAction(IEntity anActor, EntityActionType anActionType, Transform aTargetTransform)
		{
			actor = anActor;
			// actor is assigned first because the ActionType setter asks the actor for the clip.
			ActionType = anActionType;
			targetTransform = aTargetTransform;
		}
		
		public EntityAction(IEntity anActor, EntityActionType anActionType, Vector3 aTargetPoint)
		{
			actor = anActor;
			ActionType = anActionType;
			targetPoint = aTargetPoint;
		}
		
		public EntityActionType ActionType 
		{ 
			get{ return actionType; } 
			// Each change of type reloads the clip through actor.GetAnimation.
			set
			{
				actionType = value;	
				initAnimation();
			}
		}
		
		public virtual Vector3 TargetPoint 
		{ 
			get 
			{ 
				// A target transform wins and is read live, so the target follows a moving object;
				// the setter only changes the fixed point, which is ignored while a transform is
				// set.
				if(targetTransform != null)
				{
					return targetTransform.position;
				}
				return targetPoint; 
			} 
			set
			{
				targetPoint = value;
			}
		}
		
		public virtual void Play(OnCommandComplite OnComplite)
		{
			actor.StopPlayingAnimation();
			Execute(OnComplite);
		}
		
		public virtual void Stop()
		{
			actor.StopPlayingAnimation();
		}
		
		protected virtual void Execute(OnCommandComplite OnComplite)
		{
			// The base step lasts one play of the clip and passes on its success flag.
			actor.PlayAnimation(clip, (successed) => OnComplite(successed));
		}
		
		private void initAnimation()
		{
			 clip = actor.GetAnimation(this);
		}
	}
}
