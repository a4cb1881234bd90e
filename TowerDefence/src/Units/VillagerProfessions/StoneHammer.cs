/*
 * Tags the stone hammer model, which masons need, by its equipment type.
 */
using TowerDefence.Core;

namespace TowerDefence.Units.VillagerProfessions
{
    public class StoneHammer : EquipmentBase
    {
        public override EquipmentType Type()
        {
            return EquipmentType.StoneHammer;
        }
    }
}
