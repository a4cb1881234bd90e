using TowerDefence.Units;

namespace TowerDefence.Conditions
{
    /// <summary>
    /// Passes a building's built and upgraded events to two operations. It keeps no per-building
    /// state, so one proxy can listen to several buildings.
    /// </summary>
    public class BuildingStateListenerProxy : IBuildingStateListener
    {
        public delegate void operation(IBuilding building);

        private operation onBuilt;
        private operation onUpgraded;

        public BuildingStateListenerProxy(operation onConstructed, operation onUpgrade)
        {
            onBuilt = onConstructed;
            onUpgraded = onUpgrade;
        }

        public void OnWasBuilt(IBuilding building)
        {
            if (onBuilt != null)
            {
                onBuilt(building);
            }
        }

        public void OnWasUpgaded(IBuilding building)
        {
            if (onUpgraded != null)
            {
                onUpgraded(building);
            }
        }
    }
}
