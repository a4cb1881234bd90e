/*
 * Scene-wide condition for building hot rain, reached through the static GetInstance that Awake
 * sets. Start caches the third platform's Fireplace from TechnicalLevelManger, so the manager's
 * Awake must already have run. Construction is allowed whenever that fireplace is built. Upgrades
 * also wait for the global technical level.
 */
using UnityEngine;

namespace TowerDefence.Conditions.DynamicBuildings
{
    public class HotRainStaticCondition : MonoBehaviour, ICondition
    {
        private TowerDefence.Units.Fireplace theFireplace;

        private static HotRainStaticCondition instance;

        public void Awake()
        {
            instance = this;
        }

        public void Start()
        {
            theFireplace = TechnicalLevelManger.GetInstance().ThirdPlatformContainer.Fireplace;
        }

        public static HotRainStaticCondition GetInstance()
        {
            return instance;
        }

        public bool CanBeConstructed()
        {
            return theFireplace.IsBuilt;
        }

        public GameTechnicalLevel Platform()
        {
            return GameTechnicalLevel.Zero;
        }

        public void AddListener(IConditionStateListener listener)
        {
        }

        public bool CanBeUpgraded(BuildingUpgradeLevel currentUpgradeLevel)
        {
            if (!CanBeConstructed()) return false;

            // For example, with the fireplace built and TheLevel at Sixth, upgrading from First
            // passes (Sixth ≥ Fifth), but upgrading from Second fails until Seventh. Any other
            // current level returns false.
            switch (currentUpgradeLevel)
            {
                case BuildingUpgradeLevel.First:
                    return TechnicalLevelManger.GetInstance().TheLevel >= GameTechnicalLevel.Fifth;
                case BuildingUpgradeLevel.Second:
                    return TechnicalLevelManger.GetInstance().TheLevel >= GameTechnicalLevel.Seventh;
            }
            return false;
        }
    }
}
