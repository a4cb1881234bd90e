/*
 * Decides when a HotRain can be built and upgraded. Building needs the fireplace, and each upgrade
 * step also needs TechnicalLevelManger's level to reach a threshold. The fireplace's built and
 * upgraded events call dispatchAll, so listeners can ask again. Platform always reports Zero.
 */
using TowerDefence.Units;

namespace TowerDefence.Conditions.DynamicBuildings
{
    /// <summary>
    /// Rules of one HotRain: the same as HotRainStaticCondition's, and its listeners hear when the
    /// fireplace changes.
    /// </summary>
    public class HotRainCondition : ConditionStateBase, ICondition
    {
        private HotRain theHotRain;
        private Fireplace theFireplace;

        public HotRainCondition(HotRain hotRain, Fireplace fireplace) : base()
        {
            theHotRain = hotRain;
            theFireplace = fireplace;
            theFireplace.AddStateListener(new BuildingStateListenerProxy(new BuildingStateListenerProxy.operation((cunstructed) => {
                dispatchAll();
            }), new BuildingStateListenerProxy.operation((upgraded) => {
                dispatchAll();
            })));
        }

        public bool CanBeConstructed()
        {
            return theFireplace.IsBuilt;
        }

        public GameTechnicalLevel Platform()
        {
            return GameTechnicalLevel.Zero;
        }

        public bool CanBeUpgraded(BuildingUpgradeLevel currentUpgradeLevel)
        {
            // No upgrade is possible while the fireplace is unbuilt, whatever the technical level.
            if (!CanBeConstructed()) return false;

            switch (currentUpgradeLevel)
            {
                case BuildingUpgradeLevel.First:
                    // From First the level must be at least Fifth, and from Second at least
                    // Seventh, compared by underlying enum value.
                    return TechnicalLevelManger.GetInstance().TheLevel >= GameTechnicalLevel.Fifth;
                case BuildingUpgradeLevel.Second:
                    return TechnicalLevelManger.GetInstance().TheLevel >= GameTechnicalLevel.Seventh;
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
