/*
 * A building-stage menu for a tower, opened for a building.
 */
using TowerDefence.Units;

namespace TowerDefence.UI
{
    public interface IBuildingStageTowerGUIMenu
    {
        void Show(IBuilding building);
    }
}
