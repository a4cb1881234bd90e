/*
 * Upgrades the selected building after payment. CanExecute needs a building that can be upgraded,
 * has internal state None, and has a Context price that can be invoiced. Execute creates the
 * invoice first and pays only if that check passes, then schedules the upgrade. The panel closes
 * either way.
 */
using UnityEngine;
namespace TowerDefence.UI
{
public class UpgradeCommand : CommandBase
{
    public UpgradeCommand( GUIMenuBase aPanel ): base( aPanel )
    {
    }
    
    public override bool CanExecute( GameObject button )
    {
        TowerDefence.Units.IBuilding building = panel.Context.Building;
        
        return building != null && building.CanBeUpgraded() &&
            building.InternalState == TowerDefence.Units.BuildingInternalState.None &&
            TowerDefence.Core.Invoice.CanBeInvoiced( panel.Context.BuildingInfo.Prices );
    }
    
    public override void Execute( GameObject button )
    {
        var invoice = new TowerDefence.Core.Invoice( panel.Context.BuildingInfo.Prices );
        
        if ( !CanExecute(button) || !invoice.Pay() )
        {
            panel.Hide();
            return;
        }
        
        VillagersManager.GetInstance().ScheduleUpgradeBuilding( panel.Context );
        panel.Hide();
    }
}
}
