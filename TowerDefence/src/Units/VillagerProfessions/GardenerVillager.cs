using System;
using TowerDefence.Core;

namespace TowerDefence.Units.VillagerProfessions
{
    /// <summary>
    /// Works the garden with a hoe; Animations holds its gathering and tillage clips.
    /// </summary>
    [Serializable]
    public class GardenerVillager : VillagerProfessionBase
    {
        public GardenerVillager() : base(EquipmentType.Hoe)
        {
        }
    }
}
