/*
 * A building-stage menu, for choosing a tower, opened for a grid cell.
 */
using TowerDefence.Units;

namespace TowerDefence.UI
{
    public interface IBuildingStageChoiceTowerGUIMenu
    {
        void Show(GridCell cell);
    }
}
