/*
 * Keeps the shared UpdateContext current with a static validity flag. GetUpdateContext raycasts
 * from the mouse again only while the flag is false. GameHandler.LateUpdate clears the flag each
 * frame, so raycasts run once, on the first request after that. Awake creates the context and
 * gives it this camera, or Camera.main if none is set.
 */
using UnityEngine;

using TowerDefence.Units;

namespace TowerDefence.Core {
    public class UpdateContextManager :  MonoBehaviour {

        public Camera RaycastCam;

        private Ray ray;

        /// <summary>
        /// Maximum raycast length in world units, shared by all three casts.
        /// </summary>
        private static int rayHitDistance = 300;

        private static bool isContextValid;

        public void Awake() {
            if (RaycastCam == null) {
                RaycastCam = Camera.main;
            }

            UpdateContext.CreateUpdateContext().RaycastCam = RaycastCam;
        }

        public static void SetUpdateContextValidFlag(bool isValid) {
            isContextValid = isValid;
        }

        public static void VlidateUpdateContext() {
            UpdateContext context = UpdateContext.GetUpdateContext();
            // The flag stays false on this path, so every later GetUpdateContext call tries again
            // and logs this again.
            if (context == null) {
                Debug.LogError("[UpdateContextManager::VlidateUpdateContext] UpdateContext.GetUpdateContext() is null");
                return;
            }

            context.Ray = context.RaycastCam.ScreenPointToRay(Input.mousePosition);

            // Over the UI, all hit flags are cleared and no raycasts run, so world clicks do not
            // pass through menus.
            if (context.IsUIHovered) {
                context.BuildingRaycastHitWas
                = context.EntityRaycastHitWas
                = context.WorldMaskRaycastHitWas = false;
            }
            else {
                RaycastWorldMask(context);
                RaycastBuilding(context);
                RaycastEntity(context);
            }

            SetUpdateContextValidFlag(true);
        }

        private static void RaycastBuilding(UpdateContext context) {
            // Each cast uses its own mask from StaticVariables, so a building and an entity can
            // both be hit along the same ray.
            context.BuildingRaycastHitWas = Physics.Raycast(context.Ray, out context.BuildingRaycastHit, rayHitDistance, StaticVariables.buildingMask);

            if (context.BuildingRaycastHitWas) {
                // The debug lines are drawn only for this frame, colored by the layer that was
                // hit.
                Debug.DrawLine(context.Ray.origin, context.BuildingRaycastHit.point, Color.blue);
            }
        }

        private static void RaycastEntity(UpdateContext context) {
            context.EntityRaycastHitWas = Physics.Raycast(context.Ray, out context.EntityRaycastHit, rayHitDistance, StaticVariables.entityMask);

            if (context.EntityRaycastHitWas) {
                Debug.DrawLine(context.Ray.origin, context.EntityRaycastHit.point, Color.green);
            }
        }

        private static void RaycastWorldMask(UpdateContext context) {
            context.WorldMaskRaycastHitWas = Physics.Raycast(context.Ray, out context.WorldMaskRaycastHit, rayHitDistance, StaticVariables.worldMask);

            if (context.WorldMaskRaycastHitWas) {
                Debug.DrawLine(context.Ray.origin, context.WorldMaskRaycastHit.point, Color.grey);
            }
        }

        public static UpdateContext GetUpdateContext() {
            if (!isContextValid) {
                VlidateUpdateContext();
            }

            return UpdateContext.GetUpdateContext();
        }
    }
}
