using TowerDefence.Units;

namespace TowerDefence.Conditions.FirstPlatform
{
    /// <summary>
    /// A first-platform tower cell. It can be built once the hunter hut exists and is never
    /// upgradable.
    /// </summary>
    public class TowerGridCellCondition : ConditionStateBase, ICondition
    {
        private TowerGridCell theCell;
        private HunterHut theHunterHut;

        public TowerGridCellCondition(TowerGridCell cell, HunterHut hunterHut) : base()
        {
            theCell = cell;
            theHunterHut = hunterHut;
            // Hunter hut events re-notify listeners so that cells can refresh when it is
            // constructed.
            theHunterHut.AddStateListener(new BuildingStateListenerProxy(new BuildingStateListenerProxy.operation((cunstructed) => {
                dispatchAll();
            }), new BuildingStateListenerProxy.operation((upgraded) => {
                dispatchAll();
            })));
        }

        public bool CanBeConstructed()
        {
            return theHunterHut.IsBuilt;
        }

        public GameTechnicalLevel Platform()
        {
            return GameTechnicalLevel.First;
        }

        public bool CanBeUpgraded(BuildingUpgradeLevel currentUpgradeLevel)
        {
            return false;
        }

        void ICondition.AddListener(IConditionStateListener listener)
        {
            AddListener(listener);
        }
    }
}
