/*
 * Decides when a Mouth can be built and upgraded. Building needs the stonework, and each upgrade
 * step also needs TechnicalLevelManger's level to pass a threshold. Stonework built and upgraded
 * events call dispatchAll, so registered listeners can re-check. Platform always reports Zero.
 */
using TowerDefence.Units;

namespace TowerDefence.Conditions.DynamicBuildings
{
    /// <summary>
    /// Rules of one Mouth: the same as MouthStaticCondition's, and its listeners hear when the
    /// stonework changes.
    /// </summary>
    public class MouthCondition : ConditionStateBase, ICondition
    {
        private Mouth theMouth;
        private Stonework theStonework;

        public MouthCondition(Mouth mouth, Stonework stonework) : base()
        {
            theMouth = mouth;
            theStonework = stonework;
            // Both operations ignore the building they get and only re-notify listeners.
            theStonework.AddStateListener(new BuildingStateListenerProxy(new BuildingStateListenerProxy.operation((cunstructed) => {
                dispatchAll();
            }), new BuildingStateListenerProxy.operation((upgraded) => {
                dispatchAll();
            })));
        }

        public bool CanBeConstructed()
        {
            return theStonework.IsBuilt;
        }

        public GameTechnicalLevel Platform()
        {
            return GameTechnicalLevel.Zero;
        }

        public bool CanBeUpgraded(BuildingUpgradeLevel currentUpgradeLevel)
        {
            if (!CanBeConstructed()) return false;

            switch (currentUpgradeLevel)
            {
                case BuildingUpgradeLevel.First:
                    // First needs at least Third, and Second at least Fifth, compared by
                    // underlying enum value. Other levels give false.
                    return TechnicalLevelManger.GetInstance().TheLevel >= GameTechnicalLevel.Third;
                case BuildingUpgradeLevel.Second:
                    return TechnicalLevelManger.GetInstance().TheLevel >= GameTechnicalLevel.Fifth;
            }
            return false;
        }

        void ICondition.AddListener(IConditionStateListener listener)
        {
            AddListener(listener);
        }
    }
}
