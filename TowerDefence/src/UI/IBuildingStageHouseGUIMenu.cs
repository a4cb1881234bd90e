/*
 * A building-stage menu for a house, opened for a building.
 */
using TowerDefence.Units;

namespace TowerDefence.UI
{
    public interface IBuildingStageHouseGUIMenu
    {
        void Show(IBuilding building);
    }
}
