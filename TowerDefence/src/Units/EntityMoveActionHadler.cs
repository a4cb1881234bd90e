/*
 * Tracks a pending action for one villager and reports when that action is finished. CanHandle
 * fires on a left-button release when the frame's world-mask raycast hit something.
 * TryCancelWaitHandling ends the wait once the selection no longer points at this villager.
 */
using UnityEngine;
using System;
using TowerDefence.Core;

namespace TowerDefence.Units {
    public class EntityMoveActionHadler : IActionHandler {
        /// <summary>
        /// Once set true, it is never reset, so IsHandled keeps returning true.
        /// </summary>
        private bool isHandled;
        private IVillager entity;

        public EntityMoveActionHadler(IVillager entity) {
            this.entity = entity;
        }

        #region IActionHandler implementation
        public void HandleAction (GlobalGameContext context)
        {
            this.isHandled = true;
        }

        public bool CanHandle (GlobalGameContext context)
        {
            // Only true on the frame the left button is released, and only if this frame's update
            // context recorded a world-mask raycast hit.
            return Input.GetMouseButtonUp(0) && context.UpdateContext.WorldMaskRaycastHitWas;
        }

        public void TryCancelWaitHandling (GlobalGameContext context)
        {
            // Ends the wait when nothing is selected, when a different object is selected, or when
            // a release happens with a non-entity unit selected; otherwise it keeps waiting.
            if(context.SelectedUnit == null) {
                this.isHandled = true;
                return ;
            } else if(context.SelectedUnit.GameObject != this.entity.GameUnit.GameObject) {
                this.isHandled = true;
                return ;
            } else if(Input.GetMouseButtonUp(0) && context.SelectedUnit.Type != GameUnitType.Entity) {
                this.isHandled = true;
                return ;
            }
        }
        #endregion

        #region IActionHandler implementation
        public bool IsHandled ()
        {
            return this.isHandled;
        }
        #endregion
    }
}
