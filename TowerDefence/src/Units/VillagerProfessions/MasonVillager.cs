using System;
using TowerDefence.Core;

namespace TowerDefence.Units.VillagerProfessions
{
    /// <summary>
    /// Works at the stonework with a stone hammer and a stone bed.
    /// </summary>
    [Serializable]
    public class MasonVillager : VillagerProfessionBase
    {
        public MasonVillager() : base(EquipmentType.StoneHammer, EquipmentType.StoneBed)
        {
        }
    }
}
