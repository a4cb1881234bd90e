namespace TowerDefence.Core {
    /// <summary>
    /// Saved as an int, so values stay fixed.
    /// </summary>
    public enum GameResourceType {
        Food = 0,
        Crystal = 1
    }
}
