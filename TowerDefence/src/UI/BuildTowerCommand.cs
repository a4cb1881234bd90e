/*
 * Builds the tower type named by the pressed button on the panel's cell. Both methods look up the
 * BuildingInfo for the button's ButtonTowerType, and an unknown type disables the command. Execute
 * pays the invoice and stores the looked-up info in the shared panel Context, so the scheduled
 * creation knows what to build, then hides the panel.
 */
using UnityEngine;

using TowerDefence.Core;
using TowerDefence.Units;

namespace TowerDefence.UI
{
public class BuildTowerCommand : CommandBase
{
    public BuildTowerCommand( GUIMenuBase aPanel ): base( aPanel )
    {
    }
    
    public override bool CanExecute( GameObject button )
    {
        BuildingType buildingType = button.GetComponent<ButtonTowerType>().BtnTowerType;
        BuildingInfo buildingInfo = BuildingsGlobal.GetInstance().GetBuildingsInfo( buildingType );
        
        if ( buildingInfo == null )
        {
            return false;
        }
        
        return panel.Context.Cell.CanBuild( buildingType ) &&
          TowerDefence.Core.Invoice.CanBeInvoiced( buildingInfo.Prices );
    }
    
    public override void Execute( GameObject button )
    {
        BuildingType buildingType = button.GetComponent<ButtonTowerType>().BtnTowerType;
        BuildingInfo buildingInfo = BuildingsGlobal.GetInstance().GetBuildingsInfo( buildingType );
            
        // An unknown building type returns here and leaves the panel open, unlike a failed check
        // or payment below.
        if ( buildingInfo == null )
        {
            return;
        }
        var invoice = new TowerDefence.Core.Invoice( buildingInfo.Prices );
        
        if ( !CanExecute(button) || !invoice.Pay() )
        {
            panel.Hide();
            return;
        }

        panel.Context.BuildingInfo = buildingInfo;
        VillagersManager.GetInstance().ScheduleBuildingCreation( panel.Context );
        panel.Hide();
    }
}
}
