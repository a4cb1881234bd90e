using TowerDefence.Units;

namespace TowerDefence.Conditions.FirstPlatform
{
    /// <summary>
    /// The first-platform hut is the starting home: nothing comes before it. Its upgrade waits for
    /// the second-platform stonework.
    /// </summary>
    public class HutCondition : ConditionStateBase, ICondition
    {
        private Hut theHut;
        private Stonework theStonework;

        public HutCondition(Hut hut, Stonework stonework) : base()
        {
            theHut = hut;
            theStonework = stonework;
            // Stonework events re-notify listeners, because the upgrade rule reads only it.
            theStonework.AddStateListener(new BuildingStateListenerProxy(new BuildingStateListenerProxy.operation((cunstructed) => {
                dispatchAll();
            }), new BuildingStateListenerProxy.operation((upgraded) => {
                dispatchAll();
            })));
        }

        public GameTechnicalLevel Platform()
        {
            return GameTechnicalLevel.First;
        }

        public bool CanBeConstructed()
        {
            return true;
        }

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

        void ICondition.AddListener(IConditionStateListener listener)
        {
            AddListener(listener);
        }
    }
}
