/*
 * Scene-wide condition for building bastions, reached through the static GetInstance that Awake
 * sets. Start caches the first platform's HunterHut from TechnicalLevelManger, so the manager's
 * Awake must already have run. Construction is allowed whenever that hut is built. Upgrades also
 * wait for the global technical level.
 */
using UnityEngine;

namespace TowerDefence.Conditions.DynamicBuildings
{
    public class BastionStaticCondition : MonoBehaviour, ICondition
    {
        private TowerDefence.Units.HunterHut theHunterHut;

        private static BastionStaticCondition instance;

        public void Awake()
        {
            instance = this;
        }

        public void Start() 
        {
            theHunterHut = TechnicalLevelManger.GetInstance().FirstPlatformContainer.HunterHut;
        }

        public static BastionStaticCondition GetInstance()
        {
            return instance;
        }

        public bool CanBeConstructed()
        {
            return theHunterHut.IsBuilt;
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

            // For example, with the hut built and TheLevel at Fourth, upgrading from First passes
            // (Fourth ≥ Third), but upgrading from Second fails until Fifth. Any other current
            // level returns false.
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
