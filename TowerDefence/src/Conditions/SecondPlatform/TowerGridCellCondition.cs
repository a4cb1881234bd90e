/*
 * Gates a second-platform tower cell on the HutTypeTwo hut. The cell can be built once that hut
 * is, it is never upgradable, and Platform reports Second. The hut's built and upgraded events
 * call dispatchAll so listeners can re-check.
 */
using TowerDefence.Units;

namespace TowerDefence.Conditions.SecondPlatform
{
    /// <summary>
    /// A second-platform tower cell. It can be built once the second-platform hut exists and is
    /// never upgradable.
    /// </summary>
    public class TowerGridCellCondition : ConditionStateBase, ICondition
    {
        private TowerGridCell theCell;
        private HutTypeTwo theHut;

        public TowerGridCellCondition(TowerGridCell cell, HutTypeTwo hut) : base()
        {
            theCell = cell;
            theHut = hut;
            // Both operations discard the building argument and just re-notify listeners.
            theHut.AddStateListener(new BuildingStateListenerProxy(new BuildingStateListenerProxy.operation((cunstructed) => {
                dispatchAll();
            }), new BuildingStateListenerProxy.operation((upgraded) => {
                dispatchAll();
            })));
        }

        public bool CanBeConstructed()
        {
            return theHut.IsBuilt;
        }

        public GameTechnicalLevel Platform()
        {
            return GameTechnicalLevel.Second;
        }

        public bool CanBeUpgraded(BuildingUpgradeLevel currentUpgradeLevel)
        {
            // Always false, whatever upgrade level is passed.
            return false;
        }

        void ICondition.AddListener(IConditionStateListener listener)
        {
            AddListener(listener);
        }
    }
}
