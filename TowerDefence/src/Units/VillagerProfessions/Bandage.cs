/*
 * Tags the bandage model under a villager's rig by its equipment type.
 */
using TowerDefence.Core;

namespace TowerDefence.Units.VillagerProfessions
{
    public class Bandage : EquipmentBase
    {
        public override EquipmentType Type()
        {
            return EquipmentType.Bandage;
        }
    }
}
