namespace TowerDefence
{
    /// <summary>
    /// Consecutive and ascending: levels are incremented, compared and cast to int.
    /// </summary>
    public enum GameTechnicalLevel
    {
        Zero = 0,
        First = 1,
        Second = 2,
        Third = 3,
        Fourth = 4,
        Fifth = 5,
        Sixth = 6,
        Seventh = 7,
        Eighth = 8
    }
}
