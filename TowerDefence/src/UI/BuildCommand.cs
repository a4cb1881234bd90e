/*
 * CommandBase holds the panel whose Context every subclass reads, and by default it is enabled and
 * does nothing. BuildCommand builds on the selected cell. It checks the cell, the building type
 * and the price, then pays. It then schedules either a house-style or a plain building creation
 * through VillagersManager, and closes the panel in every case.
 */
using UnityEngine;
namespace TowerDefence.UI
{
public abstract class CommandBase : TowerDefence.Core.ICommand
{
    protected GUIMenuBase panel;
    public CommandBase( GUIMenuBase aPanel )
    {
        panel = aPanel;
    }
    
    public virtual bool CanExecute( GameObject button )
    {
        return true;
    }
    
    public virtual void Execute( GameObject button )
    {
    }
}
public class BuildCommand : CommandBase
{
    public BuildCommand( GUIMenuBase aPanel ): base( aPanel )
    {
    }
    
    public override bool CanExecute( GameObject button )
    {
        // With no selected cell the command is disabled. A cell with no building info yet counts
        // as buildable, but Execute then only hides the panel.
        if ( panel.Context.Cell == null )
        { 
            return false;
        }

        if ( panel.Context.BuildingInfo == null )
        {
            return true;
        }

        return panel.Context.Cell.CanBuild( panel.Context.BuildingInfo.BuildingType ) &&
          TowerDefence.Core.Invoice.CanBeInvoiced( panel.Context.BuildingInfo.Prices );
    }
    
    public override void Execute( GameObject button )
    {
        var invoice = panel.Context.BuildingInfo == null ? null : new TowerDefence.Core.Invoice( panel.Context.BuildingInfo.Prices );
        
        // Because || short-circuits, Pay runs only after CanExecute passes and a building is
        // chosen. Any failure still closes the panel.
        if ( !CanExecute(button) || invoice == null || !invoice.Pay() )
        {
            panel.Hide();
            return;
        }

        if( panel.Context.Building.CanContainsBelongsUnits() )
            VillagersManager.GetInstance().ScheduleHouseBuildingCreation( panel.Context );
        else
            VillagersManager.GetInstance().ScheduleBuildingCreation( panel.Context );

        panel.Hide();
    }
}
}
