/*
 * Starts the fade-in coroutine for the settings panel held by GUIImpl, leaving the calling panel
 * as it is.
 */
using UnityEngine;

namespace TowerDefence.UI
{
public class SettingsCommand : CommandBase
{
    public SettingsCommand( GUIMenuBase aPanel ): base( aPanel )
    {

    }

    public override void Execute( GameObject button )
    {
        GUILogic.GetInstance().StartCoroutine( "FadeIn", GUIImpl.GetInstance().settingsPanel.Instance );
    }
}
}
