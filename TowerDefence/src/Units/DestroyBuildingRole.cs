/*
 * Declares a role that adds nothing to UpgradeBuildingRole and hands its villager and building to
 * it.
 */
using UnityEngine;
using TowerDefence.Core;

namespace TowerDefence.Units {
    public class DestroyBuildingRole: UpgradeBuildingRole {
        public DestroyBuildingRole(Villager aVillager, IBuilding aBuilding)
        : base(aVillager, aBuilding) {
        }
    }
}
