/*
 * Sends a villager into the selected building. Execute checks CanAddVillager again and leaves the
 * panel open when it fails. Otherwise it schedules the entry and hides the panel.
 */
using UnityEngine;

namespace TowerDefence.UI
{
public class PlusCommand : CommandBase
{
    public PlusCommand( GUIMenuBase aPanel ): base( aPanel )
    {
    }
    
    public override bool CanExecute( GameObject button )
    {
        return panel.Context.Building.CanAddVillager();
    }
    
    public override void Execute( GameObject button )
    {
        if ( !CanExecute( button ) )
        {
            return;
        }
        
        VillagersManager.GetInstance().ScheduleGoIntoTower( panel.Context );   
        panel.Hide();
    }
}
}
