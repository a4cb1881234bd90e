/*
 * Sells the selected building. Selling is allowed only when a building is selected and its
 * internal state is None. Execute checks this again and leaves the panel open on failure.
 * Otherwise it schedules the sale through VillagersManager and hides the panel.
 */
using UnityEngine;
using TowerDefence.Units;
namespace TowerDefence.UI
{
    public class SellCommand : CommandBase
    {
        public SellCommand(GUIMenuBase aPanel)
            : base(aPanel)
        {
        }

        public override bool CanExecute(GameObject button)
        {
            IBuilding building = panel.Context.Building;
            return building != null && building.InternalState == BuildingInternalState.None;
        }

        public override void Execute(GameObject button)
        {
            if (!CanExecute(button))
            {
                return;
            }

            VillagersManager.GetInstance().ScheduleBuildingSelling(panel.Context);

            panel.Hide();
        }
    }
}
