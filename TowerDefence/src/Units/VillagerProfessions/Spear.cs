/*
 * Tags the spear model, which hunters need, by its equipment type.
 */
using TowerDefence.Core;

namespace TowerDefence.Units.VillagerProfessions
{
    public class Spear : EquipmentBase
    {
        public override EquipmentType Type()
        {
            return EquipmentType.Spear;
        }
    }
}
