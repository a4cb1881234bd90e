namespace TowerDefence.Core {
    /// <summary>
    /// One member per equipment class; values are distinct so each tool is shown on its own.
    /// </summary>
    public enum EquipmentType {
        Bandage,
        Hoe,
        Spear,
        StoneBed,
        StoneHammer
    }
}
