namespace TowerDefence
{
    /// <summary>
    /// Only the type of Shield.regenType; no member is named.
    /// </summary>
    public enum TDValue
    {
    }
}
