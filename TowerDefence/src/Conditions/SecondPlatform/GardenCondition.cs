/*
 * Condition for the second-platform garden. It passes the garden and the stonework to
 * GardenConditionBase and makes construction depend on HutTypeTwo being built. It calls
 * dispatchAll on every event from that hut, so listeners re-check it.
 */
using TowerDefence.Units;
namespace TowerDefence.Conditions.SecondPlatform
{
    public class GardenCondition : GardenConditionBase
    {
        private HutTypeTwo theHut;

        public GardenCondition(Garden garden, HutTypeTwo hut, Stonework stonework) : base(garden, stonework)
        {
            theHut = hut;
            theHut.AddStateListener(new BuildingStateListenerProxy(new BuildingStateListenerProxy.operation((cunstructed) => {
                dispatchAll();
            }), new BuildingStateListenerProxy.operation((upgraded) => {
                dispatchAll();
            })));
        }

        public override GameTechnicalLevel Platform()
        {
            return GameTechnicalLevel.Second;
        }

        public override bool CanBeConstructed()
        {
            return theHut.IsBuilt;
        }
    }
}
