/*
 * Starts fading out the panel, resets the default database manager, then reloads the scene that is
 * currently loaded.
 */
using UnityEngine;

using TowerDefence.Save;

namespace TowerDefence.UI
{
public class ResetGameCommand : CommandBase
{
    public ResetGameCommand( GUIMenuBase aPanel ): base( aPanel )
    {

    }

    public override void Execute( GameObject button )
    {
        GUILogic.GetInstance().StartCoroutine( "FadeOut", panel.Instance );

        DatabaseManagerFactory.GetDefaultDatabaseManager().Reset();
        Application.LoadLevel( Application.loadedLevel );
    }
}
}
