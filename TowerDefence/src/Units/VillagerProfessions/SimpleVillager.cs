using System;

namespace TowerDefence.Units.VillagerProfessions
{
    /// <summary>
    /// A villager without a trade: no tools of its own; Animations holds its own clips.
    /// </summary>
    [Serializable]
    public class SimpleVillager : VillagerProfessionBase
    {
        public SimpleVillager() : base()
        {
        }
    }
}
