namespace TowerDefence
{
    /// <summary>
    /// A plain cast of the building's upgrade level counter, which starts at 0.
    /// </summary>
    public enum BuildingUpgradeLevel
    {
        First = 0,
        Second = 1
    }
}
