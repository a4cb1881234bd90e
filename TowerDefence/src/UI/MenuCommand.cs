/*
 * Shows the menu panel held by GUIImpl without hiding the calling panel.
 */
using UnityEngine;

namespace TowerDefence.UI
{
public class MenuCommand : CommandBase
{
    public MenuCommand( GUIMenuBase aPanel ): base( aPanel )
    {

    }

    public override void Execute( GameObject button )
    {
        GUIImpl.GetInstance().menuPanel.Show();
    }
}
}
