/*
 * Building step whose length is set by a CreateBuildingAction sent to the GameHandler object, not
 * by the clip. The clip replays until that work calls back. The actionComplite flag, cleared by
 * Play and set by Stop or by the completion, ends the replay loop.
 */
using System;
using TowerDefence.Core;
using UnityEngine;

namespace TowerDefence.Units
{
	[Serializable]
	public class EntityCreateBuildingAction : EntityAction
	{	
		/// <summary>
		/// True while idle; false from Play until the work completes or Stop is called.
		/// </summary>
		private bool actionComplite = true;
		
		public EntityCreateBuildingAction(IEntity anActor, EntityActionType anActionType, Transform aTargetTransform) : base(anActor, anActionType, aTargetTransform)
		{
		}
		
		public EntityCreateBuildingAction(IEntity anActor, EntityActionType anActionType, Vector3 aTargetPoint) : base(anActor, anActionType, aTargetPoint)
		{
		}
		
		public override void Play (OnCommandComplite OnComplite)
		{
			actionComplite = false;
			base.Play (OnComplite);
		}
		
		public override void Stop ()
		{
			actionComplite = true;
			base.Stop ();
		}
		
		protected override void Execute(OnCommandComplite OnComplite)
		{
			// BroadcastMessage goes to the GameHandler object and its children under
			// ADD_LATE_UPDATE_ACTION_HANDLER.
			actor.PlayAnimation(clip, OnClipComplite);
			GameHandler.GetInstance().gameObject.BroadcastMessage(GameHandler.ADD_LATE_UPDATE_ACTION_HANDLER, new CreateBuildingAction(
				createBuildingComplite => 
				{
					// The flag is set first so a clip callback that is still pending does not
					// restart the animation.
					actionComplite = true;
					actor.StopPlayingAnimation();
					OnComplite(createBuildingComplite);
				}));
		}
		
		private void OnClipComplite(bool successed)
		{
			// Keeps the clip looping until the building work ends or Stop runs.
			if(!actionComplite && actor != null)
			{
				actor.PlayAnimation(clip, OnClipComplite);
			}
		}
	}
}
