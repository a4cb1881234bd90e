/*
 * Receives a game state change as its old and new values.
 */
namespace TowerDefence.Core {
    public interface IGameStateDelegate {
        void OnGameStateChanged(GameState oldGameState, GameState newGameState);
    }
}
