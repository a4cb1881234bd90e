/*
 * Holds one shared snapshot of the mouse ray and its three raycast results: building, entity and
 * world limit. UpdateContextManager creates it and fills it. The hit structs are public fields so
 * Physics.Raycast can write into them through out parameters. Each Was flag tells whether its hit
 * is current. The Building and Entity getters return null when their flag is false, even if an
 * older hit is still stored.
 */
using UnityEngine;
using TowerDefence.Units;

namespace TowerDefence.Core {
    public class UpdateContext {

        private static UpdateContext instance;

        public Camera RaycastCam;

        public RaycastHit BuildingRaycastHit;
        public RaycastHit EntityRaycastHit;
        public RaycastHit WorldMaskRaycastHit;

        /// <summary>
        /// Protected, so instances come from CreateUpdateContext, which replaces any earlier one.
        /// </summary>
        protected UpdateContext() { }

        public static UpdateContext CreateUpdateContext() {
            instance = new UpdateContext();
            return instance;
        }

        public static UpdateContext GetUpdateContext() {
            return instance;
        }

        public bool IsUIHovered {
            get {
                // True while the UI camera reports any hovered object.
                return(UICamera.hoveredObject != null);
            }
        }

        // Building
        public bool BuildingRaycastHitWas {get;set;}
        // Entity
        public bool EntityRaycastHitWas {get;set;}
        // WorldMask : grid or bridge
        public bool WorldMaskRaycastHitWas {get;set;}

        public IBuilding Building {
            get {
               return (BuildingRaycastHitWas) ?
                    BuildingRaycastHit.transform.gameObject.GetComponent<Building>() :
                    null;
            }
        }

        public IEntity Entity {
            get {
                return (EntityRaycastHitWas) ?
                    EntityRaycastHit.transform.gameObject.GetComponent<Entity>() :
                    null;
            }
        }

        public Ray Ray {get; set;}
    }
}
