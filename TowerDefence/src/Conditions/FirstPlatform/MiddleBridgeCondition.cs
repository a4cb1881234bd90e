/*
 * Gates the first-platform simple bridge. It can be built only when both the garden and the hunter
 * hut are built, and it is never upgradable. One proxy is registered on both, so a built or
 * upgraded event from either calls dispatchAll and listeners can re-check. Platform reports First.
 */
using TowerDefence.Units;

namespace TowerDefence.Conditions.FirstPlatform
{
    /// <summary>
    /// The simple bridge in the middle of the first platform. It needs the garden and the hunter
    /// hut.
    /// </summary>
    public class MiddleBridgeCondition : ConditionStateBase, ICondition
    {
        private SimpleBridge theBridge;
        private Garden theGarden;
        private HunterHut theHunterHut;

        public MiddleBridgeCondition(SimpleBridge bridge, Garden garden, HunterHut hunterHut) : base()
        {
            theBridge = bridge;
            theGarden = garden;
            theHunterHut = hunterHut;

            BuildingStateListenerProxy proxy = new BuildingStateListenerProxy(new BuildingStateListenerProxy.operation((cunstructed) => {
                dispatchAll();
            }), new BuildingStateListenerProxy.operation((upgraded) => {
                dispatchAll();
            }));
            theGarden.AddStateListener(proxy);
            theHunterHut.AddStateListener(proxy);
        }

        public GameTechnicalLevel Platform()
        {
            return GameTechnicalLevel.First;
        }

        public bool CanBeConstructed()
        {
            // Both must be built. For example, a built garden with an unbuilt hunter hut gives
            // false.
            return theGarden.IsBuilt && theHunterHut.IsBuilt;
        }

        public bool CanBeUpgraded(BuildingUpgradeLevel currentUpgradeLevel)
        {
            // Always false, whatever level is passed.
            return false;
        }

        void ICondition.AddListener(IConditionStateListener listener)
        {
            AddListener(listener);
        }
    }
}
