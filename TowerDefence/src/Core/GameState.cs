namespace TowerDefence.Core {
    /// <summary>
    /// None is 0, so an unset state never reads as a fight.
    /// </summary>
    public enum GameState {
        None = 0,
        Building = 1,
        Fighting = 2
    }
}
