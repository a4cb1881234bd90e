/*
 * Gates the first-platform hunter hut. It can be built once the first-platform hut is, and its
 * single upgrade, from First, needs the third-platform hut built as well. Both huts share one
 * proxy, so a built or upgraded event on either calls dispatchAll. Platform reports First.
 */
using TowerDefence.Units;

namespace TowerDefence.Conditions.FirstPlatform
{
    /// <summary>
    /// The hunter hut needs the first-platform hut. Its upgrade waits for the third-platform hut.
    /// </summary>
    public class HunterHutCondition : ConditionStateBase, ICondition
    {
        private HunterHut theHunterHut;
        private Hut theHut;
        private Hut theThirdPlatformHut;

        public HunterHutCondition(HunterHut hunterHut, Hut hut, Hut thirdPlatformHut) : base()
        {
            theHunterHut = hunterHut;
            theHut = hut;
            theThirdPlatformHut = thirdPlatformHut;

            // One proxy is shared by both huts. A change in either re-notifies listeners.
            BuildingStateListenerProxy proxy = new BuildingStateListenerProxy(new BuildingStateListenerProxy.operation((cunstructed) => {
                dispatchAll();
            }), new BuildingStateListenerProxy.operation((upgraded) => {
                dispatchAll();
            }));
            theHut.AddStateListener(proxy);
            theThirdPlatformHut.AddStateListener(proxy);
        }

        public GameTechnicalLevel Platform()
        {
            return GameTechnicalLevel.First;
        }

        public bool CanBeConstructed()
        {
            return theHut.IsBuilt;
        }

        public bool CanBeUpgraded(BuildingUpgradeLevel currentUpgradeLevel)
        {
            // An unbuilt first-platform hut blocks the upgrade even when the third-platform hut
            // stands.
            if (!CanBeConstructed()) return false;
            switch (currentUpgradeLevel)
            {
                case BuildingUpgradeLevel.First:
                    return theThirdPlatformHut.IsBuilt;
            }
            // Second and any other level give false, so this rule allows no upgrade beyond First.
            return false;
        }

        void ICondition.AddListener(IConditionStateListener listener)
        {
            AddListener(listener);
        }
    }
}
