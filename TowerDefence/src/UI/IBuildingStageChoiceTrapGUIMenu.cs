/*
 * A building-stage menu, for choosing a trap, opened for a grid cell.
 */
using TowerDefence.Units;

namespace TowerDefence.UI
{
    public interface IBuildingStageChoiceTrapGUIMenu
    {
        void Show(GridCell cell);
    }
}
