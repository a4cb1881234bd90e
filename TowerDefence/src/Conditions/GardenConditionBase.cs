using TowerDefence.Units;

namespace TowerDefence.Conditions
{
    /// <summary>
    /// Shared rules of the gardens: each platform says when its garden can be built, and the
    /// second-platform stonework gates the first upgrade of every garden.
    /// </summary>
    public abstract class GardenConditionBase : ConditionStateBase, ICondition
    {
        private Garden theGarden;
        private Stonework theStonework;

        protected GardenConditionBase(Garden garden, Stonework stonework) : base()
        {
            theGarden = garden;
            theStonework = stonework;
            // Stonework events re-notify listeners, because the upgrade rule reads it.
            theStonework.AddStateListener(new BuildingStateListenerProxy(new BuildingStateListenerProxy.operation((cunstructed) => {
                dispatchAll();
            }), new BuildingStateListenerProxy.operation((upgraded) => {
                dispatchAll();
            })));
        }

        public abstract GameTechnicalLevel Platform();

        public abstract bool CanBeConstructed();

        public bool CanBeUpgraded(BuildingUpgradeLevel currentUpgradeLevel)
        {
            if (!CanBeConstructed()) return false;
            switch (currentUpgradeLevel)
            {
                case BuildingUpgradeLevel.First:
                    return theStonework.IsBuilt;
            }
            return false;
        }
    }
}
