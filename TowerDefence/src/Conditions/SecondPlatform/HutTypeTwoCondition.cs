/*
 * Gates HutTypeTwo on the second platform. It can be built once the bridge from the first platform
 * is built. It can be upgraded from First once the stonework is also built. The constructor
 * listens to both the bridge and the stonework, the two buildings its answers read, and calls
 * dispatchAll on their events.
 */
using TowerDefence.Units;

namespace TowerDefence.Conditions.SecondPlatform
{
    public class HutTypeTwoCondition : ConditionStateBase, ICondition
    {
        private HutTypeTwo theHut;
        private MasonBridge theBridge;
        private Stonework theStonework;

        public HutTypeTwoCondition(HutTypeTwo hut, MasonBridge bridgeFromPrevPlatform, Stonework stonework) : base()
        {
            theHut = hut;
            theBridge = bridgeFromPrevPlatform;
            theStonework = stonework;

            BuildingStateListenerProxy proxy = new BuildingStateListenerProxy(new BuildingStateListenerProxy.operation((cunstructed) => {
                dispatchAll();
            }), new BuildingStateListenerProxy.operation((upgraded) => {
                dispatchAll();
            }));
            theBridge.AddStateListener(proxy);
            theStonework.AddStateListener(proxy);
        }

        public GameTechnicalLevel Platform()
        {
            return GameTechnicalLevel.Second;
        }

        public bool CanBeConstructed()
        {
            return theBridge.IsBuilt;
        }

        public bool CanBeUpgraded(BuildingUpgradeLevel currentUpgradeLevel)
        {
            if (!CanBeConstructed()) return false;
            // Only an upgrade from First can pass. Second, or any other current level, returns
            // false, even when the stonework is built.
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
