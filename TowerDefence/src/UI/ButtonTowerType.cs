/*
 * Tags a UI button with the building type it stands for, Unknown until set.
 */
using UnityEngine;

using TowerDefence.Units;

namespace TowerDefence.UI {
    public class ButtonTowerType : MonoBehaviour {
        public BuildingType BtnTowerType = BuildingType.Unknown;

        public ButtonTowerType() {}

    }// ~ ButtonTowerType

}
