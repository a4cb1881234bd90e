/*
 * Upgrade step that keeps the villager animating at a building while the upgrade runs. Execute
 * starts the clip and sends an UpgradeBuildingAction for the building to the GameHandler object by
 * BroadcastMessage. OnClipComplite replays the clip while actionComplite is false. Play clears the
 * flag, and Stop or the upgrade's callback sets it, so either one ends the loop.
 */
using System;
using TowerDefence.Core;
using UnityEngine;

namespace TowerDefence.Units
{
    [Serializable]
    public class EntityUpgradeBuildingAction : EntityAction
    {
        private IBuilding building;
        /// <summary>
        /// Starts true, so a clip callback arriving before Play or after completion does not replay
        /// the animation.
        /// </summary>
        private bool actionComplite = true;
        /// <summary>
        /// The target is the building's entrance transform, read live through TargetPoint, so
        /// aBuilding must be non-null here.
        /// </summary>
        public EntityUpgradeBuildingAction(IEntity anActor, EntityActionType anActionType, IBuilding aBuilding) : base(anActor, anActionType, aBuilding.GetEntrance())
        {
            building = aBuilding;
        }
        public override void Play(OnCommandComplite OnComplite)
        {
            actionComplite = false;
            base.Play(OnComplite);
        }
        public override void Stop()
        {
            actionComplite = true;
            base.Stop();
        }
        protected override void Execute(OnCommandComplite OnComplite)
        {
            actor.PlayAnimation(clip, OnClipComplite);
            GameHandler.GetInstance().gameObject.BroadcastMessage(GameHandler.ADD_LATE_UPDATE_ACTION_HANDLER, new UpgradeBuildingAction(building,
                upgradeBuildingComplite => 
                {
                    // The flag is set before the animation stops and the result goes on, so no
                    // pending clip callback restarts the clip.
                    actionComplite = true;
                    actor.StopPlayingAnimation();
                    OnComplite(upgradeBuildingComplite);
                }));
        }
        private void OnClipComplite(bool successed)
        {
            // The actor check guards the replay; the flag keeps the animation going only while the
            // upgrade is running.
            if (!actionComplite && actor != null)
            {
                actor.PlayAnimation(clip, OnClipComplite);
            }
        }
    }
}
