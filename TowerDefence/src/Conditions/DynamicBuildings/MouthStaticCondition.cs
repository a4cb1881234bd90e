/*
 * Scene-wide condition for building mouths, reached through the static GetInstance that Awake
 * sets. Start caches the second platform's Stonework from TechnicalLevelManger, so the manager's
 * Awake must already have run. Construction is allowed whenever that stonework is built. Upgrades
 * also wait for the global technical level.
 */
using UnityEngine;

namespace TowerDefence.Conditions.DynamicBuildings
{
    public class MouthStaticCondition : MonoBehaviour, ICondition
    {
        private TowerDefence.Units.Stonework theStonework;

        private static MouthStaticCondition instance;

        public void Awake()
        {
            instance = this;
        }

        public void Start()
        {
            theStonework = TechnicalLevelManger.GetInstance().SecondPlatformContainer.Stonework;
        }

        public static MouthStaticCondition GetInstance()
        {
            return instance;
        }

        public bool CanBeConstructed()
        {
            return theStonework.IsBuilt;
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

            // For example, with the stonework built and TheLevel at Fourth, upgrading from First
            // passes (Fourth ≥ Third), but upgrading from Second fails until Fifth. Any other
            // current level returns false.
            switch (currentUpgradeLevel)
            {
                case BuildingUpgradeLevel.First:
                    return TechnicalLevelManger.GetInstance().TheLevel >= GameTechnicalLevel.Third;
                case BuildingUpgradeLevel.Second:
                    return TechnicalLevelManger.GetInstance().TheLevel >= GameTechnicalLevel.Fifth;
            }
            return false;
        }
    }
}
