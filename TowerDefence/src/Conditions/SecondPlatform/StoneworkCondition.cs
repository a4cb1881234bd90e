/*
 * Gates the second platform's stonework. It can be built once HutTypeTwo is built. Its upgrades
 * also wait for the global technical level, read from TechnicalLevelManger on each call. The
 * constructor subscribes only to the hut and calls dispatchAll on the hut's construct and upgrade
 * events.
 */
using TowerDefence.Units;

namespace TowerDefence.Conditions.SecondPlatform
{
    public class StoneworkCondition : ConditionStateBase, ICondition
    {

        private Stonework theStonework;
        private HutTypeTwo theHut;

        public StoneworkCondition(Stonework stonework, HutTypeTwo hut) : base()
        {
            theStonework = stonework;
            theHut = hut;
            theHut.AddStateListener(new BuildingStateListenerProxy(new BuildingStateListenerProxy.operation((cunstructed) => {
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
            return theHut.IsBuilt;
        }

        public bool CanBeUpgraded(BuildingUpgradeLevel currentUpgradeLevel)
        {
            // Without the hut, no upgrade is allowed, whatever the technical level.
            if (!CanBeConstructed()) return false;
            // These thresholds compare GameTechnicalLevel values. Reordering that
            // enum shifts which level unlocks each upgrade.
            switch (currentUpgradeLevel)
            {
                // For example, with the hut built and TheLevel at Fifth, upgrading from First
                // passes (Fifth ≥ Fourth), but upgrading from Second fails until Sixth.
                case BuildingUpgradeLevel.First:
                    return TechnicalLevelManger.GetInstance().TheLevel >= GameTechnicalLevel.Fourth;
                case BuildingUpgradeLevel.Second:
                    return TechnicalLevelManger.GetInstance().TheLevel >= GameTechnicalLevel.Sixth;
            }
            return false;
        }

        void ICondition.AddListener(IConditionStateListener listener)
        {
            AddListener(listener);
        }
    }
}
