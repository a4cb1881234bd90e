/*
 * Decides when a Bastion can be built and upgraded. Building needs the hunter hut, and each
 * upgrade step also needs TechnicalLevelManger's level to reach a threshold. The hunter hut's
 * built and upgraded events call dispatchAll, so listeners can check again. Platform always
 * reports Zero.
 */
using TowerDefence.Units;

namespace TowerDefence.Conditions.DynamicBuildings
{
    /// <summary>
    /// Rules of one Bastion: the same as BastionStaticCondition's, and its listeners hear when the
    /// hunter hut changes.
    /// </summary>
    public class BastionCondition : ConditionStateBase, ICondition
    {
        private Bastion theBastion;
        private HunterHut theHunterHut;
        private Fireplace theFireplace;

        public BastionCondition(Bastion bastion, HunterHut hunterHut, Fireplace fireplace) : base()
        {
            theBastion = bastion;
            theHunterHut = hunterHut;
            theFireplace = fireplace;
            // Both operations ignore the building they receive and only re-notify every listener.
            theHunterHut.AddStateListener(new BuildingStateListenerProxy(new BuildingStateListenerProxy.operation((cunstructed) => {
                dispatchAll();
            }), new BuildingStateListenerProxy.operation((upgraded) => {
                dispatchAll();
            })));
        }

        public bool CanBeConstructed()
        {
            return theHunterHut.IsBuilt;
        }

        public GameTechnicalLevel Platform()
        {
            return GameTechnicalLevel.Zero;
        }

        public bool CanBeUpgraded(BuildingUpgradeLevel currentUpgradeLevel)
        {
            // An unbuilt hunter hut blocks every upgrade before the technical level is read.
            if (!CanBeConstructed()) return false;

            switch (currentUpgradeLevel)
            {
                case BuildingUpgradeLevel.First:
                    // The >= compares the enum's underlying values, so any level whose value is at
                    // least Third's passes.
                    return TechnicalLevelManger.GetInstance().TheLevel >= GameTechnicalLevel.Third;
                case BuildingUpgradeLevel.Second:
                    return TechnicalLevelManger.GetInstance().TheLevel >= GameTechnicalLevel.Fifth;
            }
            // Any other upgrade level gives false.
            return false;
        }

        void ICondition.AddListener(IConditionStateListener listener)
        {
            AddListener(listener);
        }
    }
}
