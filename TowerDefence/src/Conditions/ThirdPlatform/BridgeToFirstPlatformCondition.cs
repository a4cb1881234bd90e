/*
 * Gates a third-platform auxiliary bridge back to the first platform. It can be built once the
 * main bridge between the second and third platforms is built, and it is never upgradable. Events
 * on that main bridge call dispatchAll. ThirdPlatformContainer creates one instance for each of
 * its two auxiliary bridges, and both watch the same main bridge.
 */
using TowerDefence.Units;
namespace TowerDefence.Conditions.ThirdPlatform
{
    public class BridgeToFirstPlatformCondition : ConditionStateBase, ICondition
    {
        private SimpleBridge theAuxiliaryBridge;
        private MasonBridge theMainBridge;

        public BridgeToFirstPlatformCondition(SimpleBridge auxiliaryBridge, MasonBridge bridgeBetweenSecondAndThird)
        {
            theAuxiliaryBridge = auxiliaryBridge;
            theMainBridge = bridgeBetweenSecondAndThird;
            theMainBridge.AddStateListener(new BuildingStateListenerProxy(new BuildingStateListenerProxy.operation((cunstructed) => {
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
            return theMainBridge.IsBuilt;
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
