namespace TowerDefence.Conditions
{
    /// <summary>
    /// The rule that decides whether a building can be built or upgraded.
    /// </summary>
    public interface ICondition
    {
        GameTechnicalLevel Platform();
        bool CanBeConstructed();
        bool CanBeUpgraded(BuildingUpgradeLevel currentUpgradeLevel);
        void AddListener(IConditionStateListener listener);
    }
}
