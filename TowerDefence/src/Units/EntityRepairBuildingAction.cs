/*
 * Repair step: the villager's clip loops while a RepairBuildingAction for the given building, sent
 * to the GameHandler object, does the work. The step ends when that action calls back, and Stop
 * also ends the loop. The target is the building's entrance transform.
 */
using System;
using TowerDefence.Core;
using UnityEngine;

namespace TowerDefence.Units
{
	[Serializable]
	public class EntityRepairBuildingAction : EntityAction
	{	
		private IBuilding building;
		private bool actionComplite = true;
		
		/// <summary>
		/// GetEntrance is called before the body runs, so aBuilding must be non-null.
		/// </summary>
		public EntityRepairBuildingAction(IEntity anActor, EntityActionType anActionType, IBuilding aBuilding) : base(anActor, anActionType, aBuilding.GetEntrance())
		{
			building = aBuilding;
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
			actor.PlayAnimation(clip, OnClipComplite);
			// The repair is sent with BroadcastMessage under the late-update handler name; its
			// callback decides when the step ends.
			GameHandler.GetInstance().gameObject.BroadcastMessage(GameHandler.ADD_LATE_UPDATE_ACTION_HANDLER, new RepairBuildingAction(building,
				repairBuildingComplite => 
				{
					// Marked complete before the animation stops, so the pending clip callback
					// does not restart it.
					actionComplite = true;
					actor.StopPlayingAnimation();
					OnComplite(repairBuildingComplite);
				}));
		}
		
		private void OnClipComplite(bool successed)
		{
			// The clip replays until the repair reports back or Stop sets the flag.
			if(!actionComplite && actor != null)
			{
				actor.PlayAnimation(clip, OnClipComplite);
			}
		}
	}
}
