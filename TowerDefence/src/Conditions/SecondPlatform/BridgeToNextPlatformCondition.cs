/*
 * Gates the second platform's bridge onward. It can be built only when HutTypeTwo, the garden and
 * the stonework are all built, and it is never upgradable. A single listener proxy is shared by
 * those three buildings, so an event on any one of them calls dispatchAll.
 */
using TowerDefence.Units;
namespace TowerDefence.Conditions.SecondPlatform
{
    public class BridgeToNextPlatformCondition : ConditionStateBase, ICondition
    {
        private MasonBridge theBridge;
        private HutTypeTwo theHut;
        private Garden theGarden;
        private Stonework theStonework;

        public BridgeToNextPlatformCondition(MasonBridge bridge, HutTypeTwo hut, Garden garden, Stonework stonework) : base()
        {
            theBridge = bridge;
            theHut = hut;
            theGarden = garden;
            theStonework = stonework;

            BuildingStateListenerProxy proxy = new BuildingStateListenerProxy(new BuildingStateListenerProxy.operation((cunstructed) => {
                dispatchAll();
            }), new BuildingStateListenerProxy.operation((upgraded) => {
                dispatchAll();
            }));
            theHut.AddStateListener(proxy);
            theGarden.AddStateListener(proxy);
            theStonework.AddStateListener(proxy);
        }

        /// <summary>
        /// This reports Third rather than Second, unlike the other second-platform conditions.
        /// </summary>
        public GameTechnicalLevel Platform()
        {
            return GameTechnicalLevel.Third;
        }

        public bool CanBeConstructed()
        {
            // For example, if the hut and garden are built but the stonework is not, this stays
            // false until the stonework is finished.
            return theHut.IsBuilt && theGarden.IsBuilt && theStonework.IsBuilt;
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
