/*
 * Starts a fight with the wave level given at construction. Execute hides the panel and prepares
 * the wave resources for the current technical level. It then switches the game to Fighting and
 * starts the wave, in that order.
 */
using UnityEngine;

using TowerDefence.WaveSettings;

namespace TowerDefence.UI
{
public class ChoiseWaveCommand : CommandBase
{
    private TowerDefence.WaveSettings.WaveLevel level;
    
    public ChoiseWaveCommand( GUIMenuBase aPanel, WaveLevel aLevel ): base( aPanel )
    {
        level = aLevel;
    }
    
    public override bool CanExecute( GameObject button )
    {

        return true;
    }
    
    public override void Execute( GameObject button )
    {
        panel.Hide();

        WaveManager.GetInstance().SetupWaveResources( TechnicalLevelManger.GetInstance().TheLevel, level);

        TowerDefence.Core.GameHandler.GetInstance().SetGameState(TowerDefence.Core.GameState.Fighting);
		WaveManager.GetInstance().StartWave( TechnicalLevelManger.GetInstance().TheLevel, level );
    }
}
}
