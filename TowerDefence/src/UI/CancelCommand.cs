/*
 * Closes the owning panel, keeping the always-true CanExecute from CommandBase.
 */
using UnityEngine;

namespace TowerDefence.UI
{
public class CancelCommand : CommandBase
{
    public CancelCommand( GUIMenuBase aPanel ): base( aPanel )
    {
    }
    
    public override void Execute( GameObject button )
    {
        panel.Hide();
    }
}
}
