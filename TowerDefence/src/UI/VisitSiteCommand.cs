/*
 * Opens a fixed web address through Application.OpenURL and leaves the panel open.
 */
using UnityEngine;

namespace TowerDefence.UI
{
public class VisitSiteCommand : CommandBase
{
    public VisitSiteCommand( GUIMenuBase aPanel ): base( aPanel )
    {
    }
    
    public override void Execute( GameObject button )
    {
        Application.OpenURL( "http://www.gamesite.example/" );
    }
}
}
