/*
 * Starts the fade-out coroutine on the panel, then quits the application without waiting for the
 * fade.
 */
using UnityEngine;
namespace TowerDefence.UI
{
public class ExitCommand : CommandBase
{
    public ExitCommand( GUIMenuBase aPanel ): base( aPanel )
    {
    }
    
    public override void Execute( GameObject button )
    {
        GUILogic.GetInstance().StartCoroutine("FadeOut", panel.Instance);
        Application.Quit(); 
    }
}
}
