/*
 * Gates the third platform's hut. It can be built once the bridge from the second platform is
 * built, and events on that bridge call dispatchAll so listeners re-check. Upgrading is allowed
 * only from First, and then with no requirement beyond the bridge.
 */
using TowerDefence.Units;
namespace TowerDefence.Conditions.ThirdPlatform
{
    public class HutCondition : ConditionStateBase, ICondition
    {
        private Hut theHut;
        private MasonBridge theBridge;

        public HutCondition(Hut hut, MasonBridge bridgeFromPrevPlatform) : base()
        {
            theHut = hut;
            theBridge = bridgeFromPrevPlatform;
            theBridge.AddStateListener(new BuildingStateListenerProxy(new BuildingStateListenerProxy.operation((cunstructed) => {
                dispatchAll();
            }), new BuildingStateListenerProxy.operation((upgraded) => {
                dispatchAll();
            })));
        }

        public GameTechnicalLevel Platform()
        {
            return GameTechnicalLevel.Third;
        }

        public bool CanBeConstructed()
        {
            return theBridge.IsBuilt;
        }

        public bool CanBeUpgraded(BuildingUpgradeLevel currentUpgradeLevel)
        {
            if (!CanBeConstructed()) return false;
            switch (currentUpgradeLevel)
            {
                // Any other current level, such as Second, falls through to false, so this
                // condition allows the hut at most one upgrade.
                case BuildingUpgradeLevel.First:
                    return true;
            }
            return false;
        }

        void ICondition.AddListener(IConditionStateListener listener)
        {
            AddListener(listener);
        }
    }
}
