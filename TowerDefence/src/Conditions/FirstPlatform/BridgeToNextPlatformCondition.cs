using TowerDefence.Units;

namespace TowerDefence.Conditions.FirstPlatform
{
    /// <summary>
    /// The mason bridge that leads from the first platform to the second. It needs every core
    /// first-platform building.
    /// </summary>
    public class BridgeToNextPlatformCondition : ConditionStateBase, ICondition
    {
        private MasonBridge theBridge;
        private Hut theHut;
        private Garden theGarden;
        private HunterHut theHunterHut;

        public BridgeToNextPlatformCondition(MasonBridge bridge, Hut hut, Garden garden, HunterHut hunterHut) : base()
        {
            theBridge = bridge;
            theHut = hut;
            theGarden = garden;
            theHunterHut = hunterHut;

            // A single proxy is registered on the hut, the garden and the hunter hut.
            BuildingStateListenerProxy proxy = new BuildingStateListenerProxy(new BuildingStateListenerProxy.operation((cunstructed) => {
                dispatchAll();
            }), new BuildingStateListenerProxy.operation((upgraded) => {
                dispatchAll();
            }));
            theHut.AddStateListener(proxy);
            theGarden.AddStateListener(proxy);
            theHunterHut.AddStateListener(proxy);
        }

        /// <summary>
        /// Reported as Second because the bridge's destination platform is the second one.
        /// </summary>
        public GameTechnicalLevel Platform()
        {
            return GameTechnicalLevel.Second;
        }

        public bool CanBeConstructed()
        {
            return theHut.IsBuilt && theGarden.IsBuilt && theHunterHut.IsBuilt;
        }

        /// <summary>
        /// This bridge has no upgrade levels. It always returns false.
        /// </summary>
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
