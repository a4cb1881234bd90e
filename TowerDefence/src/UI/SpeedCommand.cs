/*
 * Only hides the owning panel, keeping the default always-true CanExecute.
 */
using UnityEngine;
namespace TowerDefence.UI
{
public class SpeedCommand : CommandBase
{
    public SpeedCommand( GUIMenuBase aPanel ): base( aPanel )
    {
    }
    
    public override void Execute( GameObject button )
    {
        panel.Hide();
    }
}
}
