using System;
using TowerDefence.Core;

namespace TowerDefence.Units.VillagerProfessions
{
    /// <summary>
    /// Lives at the hunter hut and carries a spear.
    /// </summary>
    [Serializable]
    public class HunterVillager : VillagerProfessionBase
    {
        public HunterVillager() : base(EquipmentType.Spear)
        {
        }
    }
}
