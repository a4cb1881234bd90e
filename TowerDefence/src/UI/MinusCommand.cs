/*
 * Takes a villager out of the selected building. Execute checks CanRemoveVillager again and leaves
 * the panel open when it fails. Otherwise it schedules the exit and hides the panel.
 */
using UnityEngine;
namespace TowerDefence.UI
{
public class MinusCommand : CommandBase
{
    public MinusCommand( GUIMenuBase aPanel ): base( aPanel )
    {
    }
    
    public override bool CanExecute( GameObject button )
    {
        return panel.Context.Building.CanRemoveVillager();
    }
    
    public override void Execute( GameObject button )
    {
        if ( !CanExecute( button ) )
        {
            return;
        }
        
        VillagersManager.GetInstance().ScheduleGoOutTower( panel.Context );
        panel.Hide();
    }
}
}
