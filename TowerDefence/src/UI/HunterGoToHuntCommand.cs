/*
 * Opens the wave-choice panel held by GUIImpl and does not hide the calling panel.
 */
using UnityEngine;

using TowerDefence.Core;

namespace TowerDefence.UI
{
public class HunterGoToHuntCommand : CommandBase
{
    public HunterGoToHuntCommand( GUIMenuBase aPanel ): base( aPanel )
    {

    }

    public override void Execute( GameObject button )
    {
        GUIImpl.GetInstance().choiseWaveRootPanel.Show();
    }
}
}
