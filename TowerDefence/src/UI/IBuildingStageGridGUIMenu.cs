/*
 * A building-stage menu opened for a grid cell, not a building.
 */
using TowerDefence.Units;

namespace TowerDefence.UI
{
    public interface IBuildingStageGridGUIMenu
    {
        void Show(GridCell cell);
    }
}
