/*
 * A fighting-stage menu for a house, opened for a building.
 */
using TowerDefence.Units;

namespace TowerDefence.UI
{
    public interface IFightingStageHouseGUIMenu
    {
        void Show(IBuilding building);
    }
}
