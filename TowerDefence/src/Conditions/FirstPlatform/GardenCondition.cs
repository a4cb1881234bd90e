using TowerDefence.Units;

namespace TowerDefence.Conditions.FirstPlatform
{
    /// <summary>
    /// The first-platform garden is gated on the first-platform hut. The second-platform stonework
    /// goes to the base.
    /// </summary>
    public class GardenCondition : GardenConditionBase
    {
        private Hut theHut;

        public GardenCondition(Garden garden, Hut hut, Stonework stonework) : base(garden, stonework)
        {
            theHut = hut;
            // Hut events re-notify listeners, since the construction rule reads only this hut.
            theHut.AddStateListener(new BuildingStateListenerProxy(new BuildingStateListenerProxy.operation((cunstructed) => {
                dispatchAll();
            }), new BuildingStateListenerProxy.operation((upgraded) => {
                dispatchAll();
            })));
        }

        public override GameTechnicalLevel Platform()
        {
            return GameTechnicalLevel.First;
        }

        public override bool CanBeConstructed()
        {
            return theHut.IsBuilt;
        }
    }
}
