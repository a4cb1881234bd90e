/*
 * Only closes the owning panel, keeping the default always-true CanExecute.
 */
using UnityEngine;
namespace TowerDefence.UI
{
public class UnbuildCommand : CommandBase
{
    public UnbuildCommand( GUIMenuBase aPanel ): base( aPanel )
    {
    }
    
    public override void Execute( GameObject button )
    {
        panel.Hide();
    }
}
}
