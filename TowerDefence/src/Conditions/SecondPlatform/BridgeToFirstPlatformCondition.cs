/*
 * Gates the second platform's auxiliary bridge back to the first platform. It can be built once
 * the main bridge from the first platform is built, and it is never upgradable. The constructor
 * subscribes to that main bridge, so each construct or upgrade event on it calls dispatchAll and
 * listeners re-read this condition.
 */
using TowerDefence.Units;
namespace TowerDefence.Conditions.SecondPlatform
{
    public class BridgeToFirstPlatformCondition : ConditionStateBase, ICondition
    {
        private SimpleBridge theAuxiliaryBridge;
        private MasonBridge theMainBridge;

        public BridgeToFirstPlatformCondition(SimpleBridge auxiliaryBridge, MasonBridge mainBridgeFromFirstPlatform)
        {
            theAuxiliaryBridge = auxiliaryBridge;
            theMainBridge = mainBridgeFromFirstPlatform;
            theMainBridge.AddStateListener(new BuildingStateListenerProxy(new BuildingStateListenerProxy.operation((cunstructed) => {
                dispatchAll();
            }), new BuildingStateListenerProxy.operation((upgraded) => {
                dispatchAll();
            })));
        }

        public GameTechnicalLevel Platform()
        {
            return GameTechnicalLevel.Second;
        }

        public bool CanBeConstructed()
        {
            return theMainBridge.IsBuilt;
        }

        public bool CanBeUpgraded(BuildingUpgradeLevel currentUpgradeLevel)
        {
            return false;
        }

        /// <summary>
        /// This explicit interface member forwards to the AddListener inherited from
        /// ConditionStateBase, whose listeners dispatchAll notifies.
        /// </summary>
        void ICondition.AddListener(IConditionStateListener listener)
        {
            AddListener(listener);
        }
    }
}
