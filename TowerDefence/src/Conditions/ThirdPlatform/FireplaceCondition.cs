using TowerDefence.Units;
namespace TowerDefence.Conditions.ThirdPlatform
{
    /// <summary>
    /// The fireplace needs the third-platform hut. Its upgrades additionally require the tech level
    /// to reach set thresholds.
    /// </summary>
    public class FireplaceCondition : ConditionStateBase, ICondition
    {
        private Fireplace theFireplace;
        private Hut theHut;

        public FireplaceCondition(Fireplace fireplace, Hut hut) : base()
        {
            theFireplace = fireplace;
            theHut = hut;
            // Listeners hear of hut changes only. Tech-level thresholds are evaluated again on
            // each query.
            theHut.AddStateListener(new BuildingStateListenerProxy(new BuildingStateListenerProxy.operation((cunstructed) => {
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
            return theHut.IsBuilt;
        }

        /// <summary>
        /// For example, with the hut built and TheLevel at Fifth, upgrading from First passes but
        /// upgrading from Second does not until the level reaches Sixth.
        /// </summary>
        public bool CanBeUpgraded(BuildingUpgradeLevel currentUpgradeLevel)
        {
            if (!CanBeConstructed()) return false;
            switch (currentUpgradeLevel)
            {
                case BuildingUpgradeLevel.First:
                    return TechnicalLevelManger.GetInstance().TheLevel >= GameTechnicalLevel.Fifth;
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
