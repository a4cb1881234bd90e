/*
 * Tags the stone bed model, which masons need, by its equipment type.
 */
using TowerDefence.Core;

namespace TowerDefence.Units.VillagerProfessions
{
    public class StoneBed : EquipmentBase
    {
        public override EquipmentType Type()
        {
            return EquipmentType.StoneBed;
        }
    }
}
